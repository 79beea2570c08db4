/*
 * Fetches the document list of the box selected in CabinetData from the device's web service, on
 * the base dialog's background worker, and publishes the merged result back to CabinetData.
 * DowWork connects first: it reuses a cached ClientInfo, or builds one and tries each active
 * network address until the device accepts it. It then pages through the box in batches, retrying
 * while the device's disk sleeps, and merges the batches into one DocumentList. RunWorkerCompleted
 * turns the outcome into the dialog result and closes the form. MaxSizeLngth and LastError are
 * readable afterwards.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Drawing;
using System.Net;
using NetworkTWAINDriver;
using NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService;

namespace NetworkTWAINDriver
{
    public class SearchingDocumentDialog : WorkingDialog
    {
        /// <summary>
        /// The selected box, resolved once in the constructor; DowWork takes its boxid and password
        /// flag from it.
        /// </summary>
        private ImageBox imageBox;
        /// <summary>
        /// Largest document size seen while merging batches; it only grows and is read through
        /// MaxSizeLngth.
        /// </summary>
        private Int64 maxFileSize;
        /// <summary>
        /// Set only when a batch returns a status other than success or disk sleep; otherwise it
        /// keeps its default value.
        /// </summary>
        private NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.TIB_STATUS_CODE nw_lasterror;

        private String connectDeviceAddr = "";
        public SearchingDocumentDialog()
        {
            this.InitializeComponent();
            this.connectDeviceAddr = NetworkTWAINDriver.Classes.CabinetData.Instance().ServerIpAddress;
            imageBox = NetworkTWAINDriver.Classes.CabinetData.Instance().GetImageBox(NetworkTWAINDriver.Classes.CabinetData.Instance().SelectBoxid);
        }
        /// <summary>
        /// Runs when cancel is requested. It switches the label to the localized stopping text
        /// before the base handling, because the worker stops only at its next CancellationPending
        /// check.
        /// </summary>
        protected override void CancelControllView()
        {
            label1.Text = GetName(NetworkTWAINDriver.Classes.Codes.NameSections.SerchingDialog,"state_stopping");
            base.CancelControllView();
        }

        protected override void DowWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Port 80 is used unless CabinetData holds a nonzero port.
                int portNo = 80;
                if (NetworkTWAINDriver.Classes.CabinetData.Instance().ServerPortNo != 0) portNo = NetworkTWAINDriver.Classes.CabinetData.Instance().ServerPortNo;

                // -------------------- 接続 開始 -------------------- //
                NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.ImageBoxClient imageBoxClient;
                NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.ClientInfo clientInfo;
                NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.ServerInfo sv = null;

                NetworkTWAINDriver.Classes.LogUtil.PutInfoLog("[SeachDocDlg] Connect WEB SERVICE IP=" +
                                                                NetworkTWAINDriver.Classes.CabinetData.Instance().ServerIpAddress +
                                                                " Port="  +portNo.ToString()+
                                                                " SSL=" +  NetworkTWAINDriver.Classes.CabinetData.Instance().ServerSSL.ToString()+
                                                                " timeout=" + timeout.ToString());

                imageBoxClient = new NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.ImageBoxClient(NetworkTWAINDriver.Classes.CabinetData.Instance().ServerIpAddress, portNo, NetworkTWAINDriver.Classes.CabinetData.Instance().ServerSSL, timeout);
                clientInfo = new NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.ClientInfo();
                sv = null;

                // A ClientInfo cached by an earlier successful connect is reused as is, with a
                // single conMFP call and no address scan.
                if (NetworkTWAINDriver.Classes.CabinetData.Instance().ClientInfoCabinet != null)
                {
                    clientInfo = NetworkTWAINDriver.Classes.CabinetData.Instance().ClientInfoCabinet;
                    sv = imageBoxClient.conMFP(clientInfo);
                }
                else
                {
                    clientInfo.versionC = "1.0.0.0";
                    if (!String.IsNullOrEmpty(NetworkTWAINDriver.Classes.CabinetData.Instance().ClientVersion))
                    {
                        clientInfo.versionC = NetworkTWAINDriver.Classes.CabinetData.Instance().ClientVersion;
                    }

                    clientInfo.hostname = Dns.GetHostName();
                    clientInfo.charSetC = NetworkTWAINDriver.Classes.CabinetData.Instance().ClientCharaSet;
                    NetworkTWAINDriver.Classes.NetworkDeviceInfoCollection devices = new NetworkTWAINDriver.Classes.NetworkDeviceInfoCollection();
                    int nic=0,ip;
                    // Each active NIC's addresses are tried in turn, and the scan stops at the
                    // first conMFP that returns status 0. If no NIC is active, sv stays null and
                    // the check below throws.
                    for(nic=0;nic<devices.NicCount;nic++)
                    {
                        if (devices[nic].Active)
                        {
                            clientInfo.MACaddress=devices[nic].PhysicalAddress;
                            for (ip = 0; ip < devices[nic].IpAddressCount; ip++)
                            {
                                // An address containing a dot is sent as IPv4; any other address
                                // is sent as IPv6. The other field keeps its last assigned value.
                                if(devices[nic].IpAddress[ip].IndexOf('.') >= 0)     
                                {
                                    clientInfo.IPv4address = devices[nic].IpAddress[ip];
                                }
                                else
                                {
                                    clientInfo.IPv6address = devices[nic].IpAddress[ip];
                                }
                                sv = imageBoxClient.conMFP(clientInfo);
                                if( sv.statusCode == 0)
                                {
                                    break;
                                }
                            }
                            if (sv != null && sv.statusCode == 0)
                            {
                                break;
                            }
                        }
                    }
                }
                backgroundWorker1.ReportProgress(20);

                // Cancellation is checked only between network calls, so a cancel during conMFP
                // takes effect once that call returns.
                if (backgroundWorker1.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                if (sv == null)
                {
                    throw new Exception();
                }
                if (sv.statusCode != 0)
                {
                    throw new Exception();
                }
                // Caching the accepted ClientInfo lets later connects skip the NIC scan.
                NetworkTWAINDriver.Classes.CabinetData.Instance().ClientInfoCabinet = clientInfo;
                NetworkTWAINDriver.Classes.CabinetData.Instance().ServerCharaSet = sv.charSetS;
                backgroundWorker1.ReportProgress(40);

                // ------------------ 文書検索 -------------------^ //
                int dl_maxinfo = 200, dl_split = 50;
                // Config values override the defaults of 200 documents and 50 per batch. A value
                // that fails to convert is ignored, and any value set before it is kept.
                try
                {
                    if(!String.IsNullOrEmpty(NetworkTWAINDriver.Classes.Cfg.NtdConfig.GetSetting(NetworkTWAINDriver.Classes.Codes.NtdSections.Initialization,"dl_maxinfo")))
                    {
                        dl_maxinfo = Convert.ToInt32(NetworkTWAINDriver.Classes.Cfg.NtdConfig.GetSetting(NetworkTWAINDriver.Classes.Codes.NtdSections.Initialization,"dl_maxinfo"));
                    }
                    if (!String.IsNullOrEmpty(NetworkTWAINDriver.Classes.Cfg.NtdConfig.GetSetting(NetworkTWAINDriver.Classes.Codes.NtdSections.Initialization, "dl_split")))
                    {
                        dl_split = Convert.ToInt32(NetworkTWAINDriver.Classes.Cfg.NtdConfig.GetSetting(NetworkTWAINDriver.Classes.Codes.NtdSections.Initialization,"dl_split"));
                    }
                }
                catch
                {
                }
                int startNo = 1;
                int reqnum = dl_split;
                // The batch count is rounded up: 200/50 gives 4, while 210/50 gives 4 with a
                // remainder, so 5. This sizes dl, so at most dl_maxinfo documents are fetched.
                int serchcount = dl_maxinfo / reqnum;
                if (dl_maxinfo % reqnum != 0)
                {
                    serchcount++;
                }
                NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.DocumentList[] dl = new NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.DocumentList[serchcount];
                NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.ReqDocList reqDocList = new NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.ReqDocList();
                reqDocList.boxid = imageBox.boxid;
                // A password is sent only for boxes whose boxattributes is nonzero, using the
                // password entered earlier.
                if (imageBox.boxattributes != 0)
                {
                    reqDocList.password = NetworkTWAINDriver.Classes.CabinetData.Instance().Inputpass;
                }
                reqDocList.sortKey = (int)TIB_SORT_KEY.TIB_SORT_DOCUMENT_DATE;
                reqDocList.sortOrder = true;

                int index = 0;
                do
                {
                    // startNo is 1-based and keeps its value through a disk-sleep retry, so the
                    // same batch is requested again.
                    reqDocList.startNo = startNo;
                    reqDocList.reqNum = reqnum;
                    dl[index] = imageBoxClient.getDocumentList(clientInfo, reqDocList);
                    if (backgroundWorker1.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                    if (dl[index].statusCode == (int)NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.TIB_STATUS_CODE.TIB_STATUS_NOERROR)
                    {
                        // A successful batch stops the disk-wait timer started by an earlier sleep
                        // response.
                        if (timer1.Enabled)
                        {
                            ClearTimerThread();
                        }
                        // The loop stops once this batch reaches the last document. With totalNum
                        // 120 and reqnum 50, the batches cover 1 to 50 and 51 to 100, and at 101
                        // to 150, 120 <= 150 breaks.
                        if (dl[index].totalNum <= startNo + reqnum - 1)
                        {
                            break;
                        }
                        startNo += reqnum;
                        index++;

                    }
                    else if (dl[index].statusCode == (int)NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.TIB_STATUS_CODE.TIB_STATUS_HDD_SLEEP)
                    {
                        NetworkTWAINDriver.Classes.LogUtil.PutErrorLog("[SeachDocDlg]BOX HDD SLEEP");
                        // The timer starts only on the first sleep response. Later sleep responses
                        // wait interval and retry until timer_tick is set, which aborts the search
                        // with an exception.
                        if (!timer1.Enabled)
                        {
                            SetTimerThread();
                        }
                        if (timer_tick)
                        {
                            throw new Exception("HDD SLEEP TIMOUT");
                        }
                        System.Threading.Thread.Sleep(interval);
                    }
                    else
                    {
                        NetworkTWAINDriver.Classes.LogUtil.PutFatalLog("[SeachDocDlg]DOCUMENT SERCH ERROR Index=" + index.ToString() + " ret=" + dl[index].statusCode.ToString());
                        e.Result = null;
                        nw_lasterror = (TIB_STATUS_CODE)dl[index].statusCode;
                        throw new Exception();
                    }
                } while (startNo < dl_maxinfo) ;
                // ------------------ 文書検索 -------------------V //

                // ------------------ 検索結果格納 -------------------^ //
                NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.DocumentList dl1 = new NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.DocumentList();
                // Batches that were never fetched stay null and are skipped. The header fields are
                // overwritten by each fetched batch, so the last one wins.
                for (int loop = 0; loop < serchcount; loop++)
                {
                    if (dl[loop] != null)
                    {
                        dl1.statusCode = dl[loop].statusCode;
                        // As many results as the merged array holds: at most dl_maxinfo.
                        dl1.resultsNum = Math.Min(dl[loop].totalNum, dl_maxinfo);
                        dl1.totalNum = dl[loop].totalNum;
                        dl1.boxid = dl[loop].boxid;

                        // The merged array is sized from the totalNum of the first fetched batch,
                        // at most dl_maxinfo: no more are fetched.
                        if (dl1.results == null)
                        {
                            if (dl1.totalNum < 0)
                            {
                                throw new Exception();
                            }
                            dl1.results = new NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.Document[Math.Min(dl1.totalNum, dl_maxinfo)];
                        }
                        if (dl[loop].results == null)
                        {
                            continue;
                        }
                        // Both resultsNum and the array length bound the copy, so a short or
                        // inconsistent batch cannot overrun its own array.
                        for (int loop1 = 0; loop1 < dl[loop].resultsNum && loop1 < dl[loop].results.Length; loop1++)
                        {
                            // Item loop1 of batch loop lands at its position in the whole list;
                            // for example, batch 2, item 3 with reqnum 50 goes to slot 103.
                            // Positions past the array are dropped in case totalNum changed
                            // between batches.
                            int pos = loop1 + (reqnum) * loop;
                            if (pos < 0 || pos >= dl1.results.Length)
                            {
                                break;
                            }
                            dl1.results[pos] = dl[loop].results[loop1];
                            if (dl[loop].results[loop1] != null && maxFileSize < dl[loop].results[loop1].size)
                            {
                                maxFileSize = dl[loop].results[loop1].size;
                            }
                        }
                    }
                }
                backgroundWorker1.ReportProgress(100);
                // e.Result is left unset on a cancel return, so RunWorkerCompleted reads it only
                // on success.
                e.Result = dl1;
                // ------------------ 検索結果格納 -------------------V //
            }
            catch (Exception ex)
            {
                // Errors are logged here and rethrown, so they reach RunWorkerCompleted through
                // e.Error.
                NetworkTWAINDriver.Classes.LogUtil.PutFatalLog("[SeachDocDlg]DOCUMENT EXCEPTION ERROR");
                NetworkTWAINDriver.Classes.LogUtil.PutFatalLog(ex);
                throw ex;
            }
            finally
            {
                // This runs on every exit, including cancel returns and exceptions, so a pending
                // disk-wait timer never outlives the search.
                if (timer1.Enabled)
                {
                    ClearTimerThread();
                }
            }
        }
        #region BUFFERSIZE
        /// <summary>
        /// Gives the number of decimal digits of the largest document size, so a largest size of
        /// 123456 gives 6.
        /// </summary>
        public int MaxSizeLngth
        {
            get
            {
                return maxFileSize.ToString().Length;
            }
        }
        #endregion
        #region エラーコード
        /// <summary>
        /// Meaningful only after an error result caused by a device status code. Connect failures
        /// and exceptions leave it unchanged.
        /// </summary>
        public TIB_STATUS_CODE LastError
        {
            get { return this.nw_lasterror; }
        }
        #endregion


        /// <summary>
        /// An error takes precedence over a cancel. Only the success path publishes the merged list
        /// to CabinetData.DocumentListCabinet. The form closes in every case, and callers read
        /// daialogResult.
        /// </summary>
        protected override void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
           if (e.Error != null)
            {
                NetworkTWAINDriver.Classes.LogUtil.PutFatalLog("[SeachDocDlg]DOCUMENT ERROR Completed");
                NetworkTWAINDriver.Classes.LogUtil.PutFatalLog(e.Error);
                daialogResult = WORKINGDIALOG_RESULT.RESULT_ERROR;
            }
            else if (e.Cancelled)
            {

                NetworkTWAINDriver.Classes.LogUtil.PutInfoLog("[SeachDocDlg]DOCUMENT Cancel Completed");
                daialogResult = WORKINGDIALOG_RESULT.RESULT_CANCEL;
            }
            else
            {
                NetworkTWAINDriver.Classes.LogUtil.PutInfoLog("[SeachDocDlg]DOCUMENT Completed");
                NetworkTWAINDriver.Classes.CabinetData.Instance().DocumentListCabinet = (NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService.DocumentList)e.Result;
                daialogResult = WORKINGDIALOG_RESULT.RESULT_NOERROR;
            }
            this.Close();
       }

        /// <summary>
        /// Releases the designer container before the base dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form デザイナで生成されたコード

        private System.ComponentModel.IContainer components;
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "SearchingDocumentDialog";

        }
        #endregion
    }

}
