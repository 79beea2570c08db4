/*
 * Asks for the password of a box that has one; OK keeps it for the document-list and delete
 * requests and leads on to the document list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NetworkTWAINDriver.Classes;
using NetworkTWAINDriver.Classes.Cfg;
using NetworkTWAINDriver.Classes.Codes;

namespace NetworkTWAINDriver
{
    public class InputPasswordDialog : BaseForm
    {
        private TextBox passwordBox = new TextBox();
        private MainMenu.DialogID inputDialogResult = MainMenu.DialogID.NTD02;

        /// <summary>The screen to show next: NTD03 after OK, NTD02 (stay) otherwise.</summary>
        public MainMenu.DialogID InputDialogResult
        {
            get { return inputDialogResult; }
        }

        public InputPasswordDialog(string device, string box)
        {
            Text = GetName("title_title");
            AddLabel(16, 380, GetName("device_lable") + device);
            AddLabel(40, 380, GetName("box_lable") + box);
            AddLabel(70, 120, GetName("password_lable"));
            passwordBox.Location = new Point(140, 67);
            passwordBox.Size = new Size(250, 20);
            passwordBox.PasswordChar = '*';
            Controls.Add(passwordBox);
            Button ok = new Button();
            ok.Location = new Point(180, 104);
            ok.Size = new Size(100, 26);
            ok.Text = GetName("ok_button");
            ok.Click += new EventHandler(Ok_Click);
            Controls.Add(ok);
            Button cancel = new Button();
            cancel.Location = new Point(290, 104);
            cancel.Size = new Size(100, 26);
            cancel.Text = GetName("cancel_button");
            cancel.DialogResult = DialogResult.Cancel;
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new Size(412, 145);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        private static string GetName(string key)
        {
            return NameConfig.GetSetting(NameSections.EntryPassword, key);
        }

        private void AddLabel(int y, int width, string text)
        {
            Label label = new Label();
            label.Location = new Point(16, y);
            label.Size = new Size(width, 20);
            label.Text = text;
            Controls.Add(label);
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            CabinetData.Instance().Inputpass = passwordBox.Text;
            inputDialogResult = MainMenu.DialogID.NTD03;
            DialogResult = DialogResult.OK;
        }
    }
}
