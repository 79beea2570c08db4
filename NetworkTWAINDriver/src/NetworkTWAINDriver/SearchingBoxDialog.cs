/*
 * Fetches the image boxes of the device in CabinetData from its web service, on the base dialog's
 * background worker: it connects (the cached ClientInfo, or one built from the first active
 * network address the device accepts), asks for the box list and, on success, publishes it to
 * CabinetData.ImageBoxListCabinet.
 */
using System;
using System.ComponentModel;
using System.Net;
using NetworkTWAINDriver.Classes;
using NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService;

namespace NetworkTWAINDriver
{
    /// <summary>
    /// Runs on WorkingDialog's background worker. DowWork makes the web calls; RunWorkerCompleted,
    /// back on the dialog's thread, turns the outcome into daialogResult and closes the dialog,
    /// whose WorkingDlgResult and MaxFileNumLength are read afterwards.
    /// </summary>
    public class SearchingBoxDialog : WorkingDialog
    {
        /// <summary>Most boxes asked for in one request.</summary>
        private const int MaxBoxes = 1000;

        /// <summary>
        /// Starts at 1, the width of one digit, and is replaced only when a fetch gets through the
        /// status checks, so a failed or cancelled search keeps 1 or the value of an earlier run of
        /// this dialog.
        /// </summary>
        private int maxFileNumLength = 1;

        /// <summary>Digits of the largest file count, the width the box list pads counts to.</summary>
        public int MaxFileNumLength
        {
            get { return maxFileNumLength; }
        }

        /// <summary>
        /// Runs on the worker thread. What it throws reaches RunWorkerCompleted as e.Error. Cancel
        /// is checked only after the connect step and after the list request, so a pending cancel
        /// waits for the current web call to return.
        /// </summary>
        protected override void DowWork(object sender, DoWorkEventArgs e)
        {
            CabinetData cabinet = CabinetData.Instance();
            // A port of 0 is replaced by 80: ServerPortNo 0 gives 80, while 8080 stays 8080.
            int portNo = cabinet.ServerPortNo != 0 ? cabinet.ServerPortNo : 80;
            LogUtil.PutInfoLog("[SeachBoxDlg] Connect WEB SERVICE IP=" + cabinet.ServerIpAddress + " Port=" + portNo + " SSL=" + cabinet.ServerSSL);
            ImageBoxClient imageBoxClient = new ImageBoxClient(cabinet.ServerIpAddress, portNo, cabinet.ServerSSL, timeout);
            // A ClientInfo cached by an earlier accepted connect is reused as it is; if the device
            // refuses it, no other address is tried.
            ClientInfo clientInfo = cabinet.ClientInfoCabinet;
            ServerInfo sv = null;
            if (clientInfo != null)
            {
                sv = imageBoxClient.conMFP(clientInfo);
            }
            else
            {
                // The ClientInfo built here goes into CabinetData only after the device accepts
                // it.
                clientInfo = new ClientInfo();
                clientInfo.versionC = String.IsNullOrEmpty(cabinet.ClientVersion) ? "1.0.0.0" : cabinet.ClientVersion;
                clientInfo.hostname = Dns.GetHostName();
                clientInfo.charSetC = cabinet.ClientCharaSet;
                NetworkDeviceInfoCollection devices = new NetworkDeviceInfoCollection();
                // Stops after the first adapter on which a connect returned status 0. Inactive
                // adapters are skipped, so with none active sv stays null and the check below
                // throws.
                for (int nic = 0; nic < devices.NicCount && (sv == null || sv.statusCode != 0); nic++)
                {
                    if (!devices[nic].Active)
                    {
                        continue;
                    }
                    clientInfo.MACaddress = devices[nic].PhysicalAddress;
                    // Each address of the adapter is tried in turn, as IPv4 if it holds a dot and
                    // as IPv6 otherwise. The other family's field keeps what an earlier address
                    // set, so an IPv6 try still carries the IPv4 address tried before it.
                    foreach (string address in devices[nic].IpAddress)
                    {
                        if (address.IndexOf('.') >= 0)
                        {
                            clientInfo.IPv4address = address;
                        }
                        else
                        {
                            clientInfo.IPv6address = address;
                        }
                        sv = imageBoxClient.conMFP(clientInfo);
                        if (sv.statusCode == 0)
                        {
                            break;
                        }
                    }
                }
            }
            // 40 percent marks the end of the connect step.
            backgroundWorker1.ReportProgress(40);
            if (backgroundWorker1.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
            // Null means no adapter was tried, and a non-zero status is a refusal; either becomes
            // an exception, so RunWorkerCompleted reports RESULT_ERROR.
            if (sv == null || sv.statusCode != 0)
            {
                throw new Exception("conMFP refused");
            }
            // Caching the accepted ClientInfo lets later searches skip the adapter loop.
            cabinet.ClientInfoCabinet = clientInfo;
            cabinet.ServerCharaSet = sv.charSetS;

            ReqBoxList req = new ReqBoxList();
            // Boxes are asked for from the first, sorted by box ID, at most MaxBoxes of them.
            req.sortKey = (int)TIB_SORT_KEY.TIB_SORT_BOX_ID;
            req.sortOrder = true;
            req.startNo = 1;
            req.reqNum = MaxBoxes;
            ImageBoxList boxes = imageBoxClient.getImageBoxList(clientInfo, req);
            if (backgroundWorker1.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
            if (boxes.statusCode != (int)TIB_STATUS_CODE.TIB_STATUS_NOERROR)
            {
                throw new Exception("getImageBoxList status=" + boxes.statusCode);
            }
            // Width of the largest document count: counts 7, 42 and 130 give 130 and a width of 3;
            // an empty list keeps 0, whose width is 1.
            int maxDocNum = 0;
            foreach (ImageBox box in boxes.results)
            {
                maxDocNum = Math.Max(maxDocNum, box.docNum);
            }
            maxFileNumLength = maxDocNum.ToString().Length;
            backgroundWorker1.ReportProgress(100);
            // The list goes back through e.Result and reaches CabinetData only in
            // RunWorkerCompleted, and only when the run neither failed nor was cancelled.
            e.Result = boxes;
        }

        protected override void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Error is checked first and e.Result is read only in the last branch, because reading
            // it after an error or a cancel throws.
            if (e.Error != null)
            {
                LogUtil.PutFatalLog("[SeachBoxDlg]BOX ERROR Completed");
                LogUtil.PutFatalLog(e.Error);
                daialogResult = WORKINGDIALOG_RESULT.RESULT_ERROR;
            }
            else if (e.Cancelled)
            {
                LogUtil.PutInfoLog("[SeachBoxDlg]BOX Cancel Completed");
                daialogResult = WORKINGDIALOG_RESULT.RESULT_CANCEL;
            }
            else
            {
                LogUtil.PutInfoLog("[SeachBoxDlg]BOX Completed");
                CabinetData.Instance().ImageBoxListCabinet = (ImageBoxList)e.Result;
                daialogResult = WORKINGDIALOG_RESULT.RESULT_NOERROR;
            }
            // By now the worker no longer counts as busy, so WorkingDialog's FormClosing lets this
            // close through and the modal ShowDialog returns.
            Close();
        }
    }
}
