/*
 * Searches the network for devices (DeviceInfo.SearchDevice, with the search range of the
 * settings) on the base dialog's background worker; the devices found are in DeviceInfo.List.
 */
using System.ComponentModel;
using NetworkTWAINDriver.Classes;

namespace NetworkTWAINDriver
{
    public class SearchingDeviceDialog : WorkingDialog
    {
        protected override void DowWork(object sender, DoWorkEventArgs e)
        {
            DeviceInfo.SearchDevice(backgroundWorker1);
            e.Cancel = DeviceInfo.CancelSerch;
        }

        protected override void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                LogUtil.PutFatalLog("[SeachDeviceDlg]DEVICE ERROR Completed");
                LogUtil.PutFatalLog(e.Error);
                daialogResult = WORKINGDIALOG_RESULT.RESULT_ERROR;
            }
            else if (e.Cancelled)
            {
                daialogResult = WORKINGDIALOG_RESULT.RESULT_CANCEL;
            }
            else
            {
                daialogResult = WORKINGDIALOG_RESULT.RESULT_NOERROR;
            }
            Close();
        }
    }
}
