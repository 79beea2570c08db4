/*
 * The error notice shown when the device can't be reached or refuses: the person chooses to try
 * again, to go back, or to stop.
 */
using System;
using System.Windows.Forms;
using NetworkTWAINDriver.Classes.Cfg;
using NetworkTWAINDriver.Classes.Codes;

namespace NetworkTWAINDriver
{
    public class NotificationPopDlg : BaseForm
    {
        private NotifiDialogResult notifiDialogResult = NotifiDialogResult.Cancel;

        public NotifiDialogResult NotifiDialogResult
        {
            get { return notifiDialogResult; }
        }

        /// <summary>The device could not be reached or refused the request.</summary>
        public NotificationPopDlg()
            : this("errdlg_devicemsg", "return_button")
        {
        }

        /// <param name="viaTwain">under TWAIN, Return goes back with the pages already handed over</param>
        /// <param name="result">what went wrong (RESULT_ERROR_NOT_FOUND: a document could not be read)</param>
        public NotificationPopDlg(bool viaTwain, WORKINGDIALOG_RESULT result)
            : this(result == WORKINGDIALOG_RESULT.RESULT_ERROR_NOT_FOUND ? "errdlg_documentmsg" : "errdlg_devicemsg",
                   viaTwain ? "return_received_button" : "return_button")
        {
        }

        private NotificationPopDlg(string messageKey, string returnKey)
        {
            AddLabel(16, 16, 380, 60, NameConfig.GetSetting(NameSections.ErrDialog, messageKey));
            AddButton(24, "retry_button", NotifiDialogResult.Retry);
            AddButton(148, returnKey, NotifiDialogResult.Return);
            AddButton(272, "cancel_button", NotifiDialogResult.Cancel);
            Text = NameConfig.GetSetting(NameSections.ErrDialog, "errdlg_title");
            SetDialogLayout(412, 125);
        }

        private void AddButton(int x, string textKey, NotifiDialogResult result)
        {
            AddButton(x, 86, 116, NameConfig.GetSetting(NameSections.ErrDialog, textKey), delegate
            {
                notifiDialogResult = result;
                Close();
            });
        }
    }
}
