/*
 * The notice shown under TWAIN when several documents are chosen at once; its "don't show again"
 * box turns the notice option off (filesmsg_view_setting).
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NetworkTWAINDriver.Classes.Cfg;
using NetworkTWAINDriver.Classes.Codes;

namespace NetworkTWAINDriver
{
    public class AttentionOnSelectDocumentsDialog : BaseForm
    {
        private CheckBox notAgain = new CheckBox();

        public AttentionOnSelectDocumentsDialog()
        {
            Text = GetName("title_title");
            Label message = new Label();
            message.Location = new Point(16, 16);
            message.Size = new Size(380, 60);
            message.Text = GetName("message_text");
            Controls.Add(message);
            notAgain.Location = new Point(16, 80);
            notAgain.Size = new Size(380, 20);
            notAgain.Text = GetName("notview_check");
            Controls.Add(notAgain);
            Button ok = new Button();
            ok.Location = new Point(296, 108);
            ok.Size = new Size(100, 26);
            ok.Text = GetName("ok_button");
            ok.Click += new EventHandler(Ok_Click);
            Controls.Add(ok);
            AcceptButton = ok;
            ClientSize = new Size(412, 145);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        private static string GetName(string key)
        {
            return NameConfig.GetSetting(NameSections.MultiDocWorningDialog, key);
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            SetConfig.Save(SetSections.Environment, "filesmsg_view_setting", notAgain.Checked ? "0" : "1");
            Close();
        }
    }
}
