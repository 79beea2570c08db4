/*
 * Shows an image from a file as a small overlay icon: a borderless, disabled, centered window
 * without a taskbar entry. The Control system colour is made transparent. The image path is stored
 * at construction and loaded only when the form loads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace  NetworkTWAINDriver
{
    /// <summary>
    /// アイコンオーバレイ表示用フォーム
    /// </summary>
    public class NotificationIcon : BaseForm
    {

		#region Windows フォーム デザイナにより生成されたコード 

		//フォームがコンポーネントの一覧をクリーンアップするために dispose をオーバーライドします。
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				} 
				// The image loaded from the file is released with the form.
				if ( this.BackgroundImage != null )
				{
					this.BackgroundImage.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // NotificationIcon
            // 
            this.BackgroundImageLayout = ImageLayout.Center;
            this.ClientSize = new Size(124, 99);
            this.ControlBox = false;
            this.Enabled = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "NotificationIcon";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TransparencyKey = System.Drawing.SystemColors.Control;
            this.ResumeLayout(false);

        }

		#endregion
        private System.ComponentModel.IContainer components;

        string imagePath;
        public NotificationIcon(string imagePath)
        {
            InitializeComponent();
            this.imagePath = imagePath;
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Loading here rather than in the constructor means a missing or unreadable file fails
            // when the form is shown.
            this.BackgroundImage = Image.FromFile(imagePath);
        }


    }
}
