namespace NetworkTWAINDriverUserInterface.UI.Controll
{
    partial class SelectImageUserControl
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ObjectionColumn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
            this.SuspendLayout();
            // 
            // ObjectionButton1
            // 
            this.ObjectionButton1.Visible = false;
            // 
            // ObjectionButton2
            // 
            this.ObjectionButton2.Click += new System.EventHandler(this.ObjectionButton2_Click);
            // 
            // ObjectionButton3
            // 
            this.ObjectionButton3.Click += new System.EventHandler(this.ObjectionButton3_Click);
            // 
            // ObjectionCheckBox1
            // 
            this.ObjectionCheckBox1.CheckedChanged += new System.EventHandler(this.ObjectionCheckBox1_CheckedChanged);
            // 
            // ObjectionButton4
            // 
            this.ObjectionButton4.Click += new System.EventHandler(this.ObjectionButton4_Click);
            // 
            // ObjectionButton5
            // 
            this.ObjectionButton5.Click += new System.EventHandler(this.ObjectionButton5_Click);
            // 
            // ObjectionLabel4
            // 
            this.ObjectionLabel4.Visible = false;
            // 
            // ObjectionCheckBox2
            // 
            this.ObjectionCheckBox2.CheckedChanged += new System.EventHandler(this.ObjectionCheckBox2_CheckedChanged);
            // 
            // SelectImageUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(538, 459);
            this.Location = new System.Drawing.Point(0, 0);
            this.ObjectionColumn.ResumeLayout(false);
            this.ObjectionColumn.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
