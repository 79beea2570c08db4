/*
 * A TextBox that turns off its Selectable style so it cannot be chosen as the focused control; the
 * IP box uses it for its background and dots.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace NetworkTWAINDriver.UI.Parts
{
    public class NonSelectTextBox : TextBox
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        public NonSelectTextBox()
        {
            InitializeComponent();
            // テキストボックスがフォーカスを取得できないように
            this.SetStyle(ControlStyles.Selectable, false);
        }

        /// <summary>
        /// Only calls the base painting.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }
    }
}
