/*
 * Deletes the chosen documents from the chosen box on the device, on the background worker of a
 * WorkingDialog. DowWork first connects with conMFP, reusing the stored ClientInfoCabinet or else
 * trying the addresses of each active network interface until the device answers status 0. It then
 * calls deleteDocument once per chosen document, retrying while the device's disk sleeps.
 * RunWorkerCompleted turns the outcome into daialogResult and closes. The work reads and updates
 * the shared CabinetData: server, port, SSL, box, password, SelectDocid and the box's docNum.
 */
namespace NetworkTWAINDriver
{
	public class DeleteingDocumentDialog : WorkingDialog
	{
		/// <summary>
		/// Loop bound over CabinetData.SelectDocid, so it must not exceed that array's length.
		/// </summary>
		private int doclenmax;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="doclen"></param>
		public DeleteingDocumentDialog(int doclen)
		{
			// Only creates the components container; the progress bar, timer, worker, label and
			// button used here belong to WorkingDialog.
			InitializeComponent();
			doclenmax = doclen;
		}

		#region Method

		/// <summary>
		/// Control Create
		/// </summary>
		protected override void CfgGetName()
		{
			button1.Visible = false;
			// Label and title texts come from the DeleteDialog names section.
			this.Text = GetName(NetworkTWAINDriver.Classes.Codes.NameSections.DeleteDialog, "title_title");
			label1.Text = GetName(NetworkTWAINDriver.Classes.Codes.NameSections.DeleteDialog, "state_serching");
		}

		/// <summary>
		/// 動作をキャンセルする時の画面表示
		/// </summary>
		protected override void CancelControllView()
		{
			// Shows the stopping text before the base cancel handling runs.
			label1.Text = GetName(NetworkTWAINDriver.Classes.Codes.NameSections.DeleteDialog, "state_stopping");

			base.CancelControllView();
		}

        /// <summary>
        /// Thread
        /// </summary>
        /// <param name="e"></param>
        protected override void DowWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            //-----------------
            // Contorl.conMFPメソッド
            //-----------------
            NetworkCommonUtility.Class.CheckUtil cu = new NetworkCommonUtility.Class.CheckUtil();
            // ClearData leaves ServerPortNo at 0, so an unset port falls back to 80.
            int port = 80;
            if (NetworkTWAINDriver.Classes.CabinetData.Instance().ServerPortNo != 0)
            {
                port = NetworkTWAINDriver.Classes.CabinetData.Instance().ServerPortNo;
            }
            // The default 5000 is replaced only by a webserch_doc value under TimeOut that
            // IsNumeric accepts; "12000" gives 12000, while an empty or non-numeric value keeps
            // 5000.
            int timeout = 5000;
            if (string.IsNullOrEmpty(NetworkTWAINDriver.Classes.Cfg.NtdConfig.GetSetting(NetworkTWAINDriver.Classes.Codes.NtdSections.TimeOut, "webserch_doc")) == false)
            {
                string timeoutSetting = NetworkTWAINDriver.Classes.Cfg.NtdConfig.GetSetting(NetworkTWAINDriver.Classes.Codes.NtdSections.TimeOut, "webserch_doc");
                if (cu.IsNumeric(timeoutSetting) == true)
                {
                    timeout = System.Convert.ToInt32(timeoutSetting);
                }
            }

            NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.ImageBoxClient ibc = new NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.ImageBoxClient(
                NetworkTWAINDriver.Classes.CabinetData.Instance().ServerIpAddress, port,
                NetworkTWAINDriver.Classes.CabinetData.Instance().ServerSSL,
                timeout);

            NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.ClientInfo ci = new NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.ClientInfo();
            NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.ServerInfo si = null;

            // A ClientInfo stored by an earlier successful connection is reused with a single
            // conMFP call.
            if (NetworkTWAINDriver.Classes.CabinetData.Instance().ClientInfoCabinet != null)
            {
                ci = NetworkTWAINDriver.Classes.CabinetData.Instance().ClientInfoCabinet;
                si = ibc.conMFP(ci);
            }
            else
            {
                ci.versionC = "1.0.0.0";
                if (!string.IsNullOrEmpty(NetworkTWAINDriver.Classes.CabinetData.Instance().ClientVersion))
                {
                    ci.versionC = NetworkTWAINDriver.Classes.CabinetData.Instance().ClientVersion;
                }
                ci.hostname = System.Net.Dns.GetHostName();
                ci.charSetC = NetworkTWAINDriver.Classes.CabinetData.Instance().ClientCharaSet;
                NetworkTWAINDriver.Classes.NetworkDeviceInfoCollection ndi = new NetworkTWAINDriver.Classes.NetworkDeviceInfoCollection();
                for (int i = 0; i < ndi.NicCount; i++)
                {
                    if (ndi[i].Active == true)
                    {
                        ci.MACaddress = ndi[i].PhysicalAddress;
                        for (int j = 0; j < ndi[i].IpAddressCount; j++)
                        {
                            if (ndi[i].IpAddress[j].IndexOf('.') >= 0)
                            {
                                ci.IPv4address = ndi[i].IpAddress[j];
                            }
                            else
                            {
                                ci.IPv6address = ndi[i].IpAddress[j];
                            }
                            si = ibc.conMFP(ci);
                            if (si.statusCode == 0)
                            {
                                break;
                            }
                        }
                        // Leaves the interface loop too once the device answered status 0.
                        if (si != null)
                        {
                            if (si.statusCode == 0)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            // 20% marks the end of the connection step.
            backgroundWorker1.ReportProgress(20);
            // No active interface or address leaves si null; both this and a refused connection
            // throw an exception with no inner exception, which RunWorkerCompleted reports as
            // RESULT_ERROR.
            if (si == null)
            {
                throw new System.Exception();
            }
            if (si.statusCode != 0)
            {
                throw new System.Exception();
            }
            // The working ClientInfo is kept for later calls; setting ServerCharaSet also sets
            // WebClientUtil.EncodValue.
            NetworkTWAINDriver.Classes.CabinetData.Instance().ClientInfoCabinet = ci;
            NetworkTWAINDriver.Classes.CabinetData.Instance().ServerCharaSet = si.charSetS;

            //-----------------
            // Document.deleteDocumentメソッド
            //-----------------
            for (int i = 0; i < doclenmax; i++)
            {
                NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.DeleteDoc dd = new NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.DeleteDoc();
                // The password is sent only for a box whose boxattributes is non-zero.
                dd.boxid = NetworkTWAINDriver.Classes.CabinetData.Instance().GetImageBox(NetworkTWAINDriver.Classes.CabinetData.Instance().SelectBoxid).boxid;
                if (NetworkTWAINDriver.Classes.CabinetData.Instance().GetImageBox(NetworkTWAINDriver.Classes.CabinetData.Instance().SelectBoxid).boxattributes != 0)
                {
                    dd.password = NetworkTWAINDriver.Classes.CabinetData.Instance().Inputpass;
                }
                NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.DocParam dp = new NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.DocParam();
                // The device deletes by name, so each docid in SelectDocid is mapped to its
                // document's docname.
                dp.docname = NetworkTWAINDriver.Classes.CabinetData.Instance().GetDocument(NetworkTWAINDriver.Classes.CabinetData.Instance().SelectDocid[i]).docname;
                dd.docs = dp;
                // Each document adds 80 / count by integer division: with 3 documents each step
                // adds 26, so from 20 the bar reaches 46, 72 and 98 before the final 100. Each
                // HDD-sleep retry reports again.
                backgroundWorker1.ReportProgress(this.progressBar1.Value + 80 / NetworkTWAINDriver.Classes.CabinetData.Instance().SelectDocid.Length);
                NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.DocumentResult result = ibc.deleteDocument(ci, dd);
                // Holds the latest result and is cleared to null on a hard failure.
                e.Result = result;
                if (result.statusCode == 0)
                {
                    // Records the index of the last document deleted.
                    NetworkTWAINDriver.Classes.CabinetData.Instance().SelectDocidIndex = i;
                    // The box's cached document count drops by one, floored at 0.
                    NetworkTWAINDriver.Classes.CabinetData.Instance().GetImageBox(NetworkTWAINDriver.Classes.CabinetData.Instance().SelectBoxid).docNum -= 1;
                    if (NetworkTWAINDriver.Classes.CabinetData.Instance().GetImageBox(NetworkTWAINDriver.Classes.CabinetData.Instance().SelectBoxid).docNum < 0)
                    {
                        NetworkTWAINDriver.Classes.CabinetData.Instance().GetImageBox(NetworkTWAINDriver.Classes.CabinetData.Instance().SelectBoxid).docNum = 0;
                    }
                    // A success after sleep retries stops the timer, so a later sleep starts a
                    // fresh timeout window.
                    if (this.timer1.Enabled)
                    {
                        this.ClearTimerThread();
                    }
                } else if (result.statusCode == (int)NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.TIB_STATUS_CODE.TIB_STATUS_HDD_SLEEP)
                {
                    //LOGOUT HDD SLEEP
                    NetworkTWAINDriver.Classes.LogUtil.PutErrorLog("[DeleteDlg]DELETE HDD SLEEP");
                    // On the first sleep answer the timer starts. Once it has ticked the delete
                    // gives up with an exception; until then it waits interval and i-- retries the
                    // same document.
                    if (!this.timer1.Enabled)
                    {
                        this.SetTimerThread();
                    }
                    if (this.timer_tick == true)
                    {
                        throw new System.Exception("HDD SLEEP TIMOUT");
                    }
                    System.Threading.Thread.Sleep(this.interval);
                    i--;
                } else
                {
                    // Any other status ends the whole run; documents already deleted stay deleted.
                    e.Result = null;
                    throw new System.Exception();
                }
            }
            // Every document is deleted, so progress reaches 100.
            backgroundWorker1.ReportProgress(100);
        }

        /// <summary>
        /// Thread End
        /// </summary>
        /// <param name="e"></param>
        protected override void RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // An error is logged as fatal. One with an InnerException counts as a network failure
            // (RESULT_ERROR_NW); the exceptions DowWork throws itself have none and give
            // RESULT_ERROR.
            if (e.Error != null)
            {
                //エラーの原因を確認しログを残す
                NetworkTWAINDriver.Classes.LogUtil.PutFatalLog("[DeleteDlg]DELETE ERROR Completed");
                NetworkTWAINDriver.Classes.LogUtil.PutFatalLog(e.Error);

                this.daialogResult = WORKINGDIALOG_RESULT.RESULT_ERROR;

                //通信エラーであるか判定
                if (e.Error.InnerException != null)
                {
                    this.daialogResult = WORKINGDIALOG_RESULT.RESULT_ERROR_NW;
                }
                else
                {
                    this.daialogResult = WORKINGDIALOG_RESULT.RESULT_ERROR;
                }
            }
            else if (e.Cancelled)
            {
                // Cancellation gives RESULT_CANCEL.
                NetworkTWAINDriver.Classes.LogUtil.PutInfoLog("[DeleteDlg]DELETE Cancel Completed");
                this.daialogResult = WORKINGDIALOG_RESULT.RESULT_CANCEL;
            }
            else
            {
                NetworkTWAINDriver.Classes.LogUtil.PutInfoLog("[DeleteDlg]DELETE Completed");
                this.daialogResult = WORKINGDIALOG_RESULT.RESULT_NOERROR;
            }

            // daialogResult is set on every path before closing, so the caller can read it.
            this.Close();
        }
        #endregion

        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                // CS_NOCLOSE disables the window's close box, so the dialog cannot be closed from
                // the title bar while deleting.
                const int CS_NOCLOSE = 0x200;

                System.Windows.Forms.CreateParams cp = base.CreateParams;
                cp.ClassStyle = cp.ClassStyle | CS_NOCLOSE;
                return cp;
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container, then the base form's resources.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
