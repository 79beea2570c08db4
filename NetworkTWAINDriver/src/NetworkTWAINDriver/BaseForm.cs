/*
 * Common base of the driver's own forms, with the layout helpers its small dialogs share.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NetworkTWAINDriver
{
    public class BaseForm : Form
    {
        /// <summary>Makes the form a fixed dialog of the given client size, centred on its owner.</summary>
        protected void SetDialogLayout(int width, int height)
        {
            ClientSize = new Size(width, height);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        protected Label AddLabel(int x, int y, int width, int height, string text)
        {
            Label label = new Label();
            label.Location = new Point(x, y);
            label.Size = new Size(width, height);
            label.Text = text;
            Controls.Add(label);
            return label;
        }

        protected Button AddButton(int x, int y, int width, string text, EventHandler click)
        {
            Button button = new Button();
            button.Location = new Point(x, y);
            button.Size = new Size(width, 26);
            button.Text = text;
            button.Click += click;
            Controls.Add(button);
            return button;
        }
    }
}
