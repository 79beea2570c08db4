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
    /// <summary>
    /// Builds its controls in code with BaseForm's helpers, taking every text from the
    /// MultiDocWorningDialog names section.
    /// </summary>
    public class AttentionOnSelectDocumentsDialog : BaseForm
    {
        private CheckBox notAgain = new CheckBox();

        public AttentionOnSelectDocumentsDialog()
        {
            Text = GetName("title_title");
            AddLabel(16, 16, 380, 60, GetName("message_text"));
            notAgain.Location = new Point(16, 80);
            notAgain.Size = new Size(380, 20);
            notAgain.Text = GetName("notview_check");
            Controls.Add(notAgain);
            // Being the AcceptButton, Enter also runs Ok_Click; closing by the title bar skips it
            // and leaves the setting unchanged.
            AcceptButton = AddButton(296, 108, 100, GetName("ok_button"), new EventHandler(Ok_Click));
            SetDialogLayout(412, 145);
        }

        private static string GetName(string key)
        {
            return NameConfig.GetSetting(NameSections.MultiDocWorningDialog, key);
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            // Checked saves "0", unchecked "1"; Save writes the user's settings file as well as
            // memory, so the choice lasts across sessions.
            SetConfig.Save(SetSections.Environment, "filesmsg_view_setting", notAgain.Checked ? "0" : "1");
            Close();
        }
    }
}
