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
            AddLabel(16, 16, 380, 20, GetName("device_lable") + device);
            AddLabel(16, 40, 380, 20, GetName("box_lable") + box);
            AddLabel(16, 70, 120, 20, GetName("password_lable"));
            passwordBox.Location = new Point(140, 67);
            passwordBox.Size = new Size(250, 20);
            passwordBox.PasswordChar = '*';
            Controls.Add(passwordBox);
            AcceptButton = AddButton(180, 104, 100, GetName("ok_button"), new EventHandler(Ok_Click));
            Button cancel = AddButton(290, 104, 100, GetName("cancel_button"), null);
            cancel.DialogResult = DialogResult.Cancel;
            CancelButton = cancel;
            SetDialogLayout(412, 145);
        }

        private static string GetName(string key)
        {
            return NameConfig.GetSetting(NameSections.EntryPassword, key);
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            CabinetData.Instance().Inputpass = passwordBox.Text;
            inputDialogResult = MainMenu.DialogID.NTD03;
            DialogResult = DialogResult.OK;
        }
    }
}
