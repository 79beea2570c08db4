/*
 * Shows the documents of one device box in a grid and drives their retrieval. OnLoad rebuilds the
 * device and box from saved connection settings when none were chosen earlier, builds the bound
 * DataTable, and restores the sort order and option states. ShowSearchDlg and the update button
 * fill the table through SerchingDocument, which reads CabinetData.DocumentListCabinet after a
 * search dialog succeeds. OK and Delete copy the selected rows into CabinetData.SelectDocid and
 * SelectDocidIndex, the shared state that the download and delete dialogs work from. In standard
 * mode OK downloads each document in a loop to a chosen folder. In TWAIN mode OK posts ID_OKBTN to
 * the parent thread, and SelectImageUserControl_TWAINMessageEvent then steps through pages and
 * documents as transfer messages arrive, tearing everything down when the transfer ends or is
 * cancelled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using NetworkTWAINDriver;
using NetworkTWAINDriver.Classes;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO;

using NetworkTWAINDriver.NetworkTWAINDriverUserInterface;
using NetworkTWAINDriver.Classes.Codes;
using NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService;
using NetworkTWAINDriver.Classes.Cfg;
using MainMenu = NetworkTWAINDriver.MainMenu;


namespace NetworkTWAINDriverUserInterface.UI.Controll
{
    public partial class SelectImageUserControl : SelectObjectUserControl
    {
        /// <summary>
        /// Last list taken from CabinetData.DocumentListCabinet by a successful search; the grid
        /// rows are copied from its results.
        /// </summary>
        private DocumentList documentList;
        /// <summary>
        /// Set while a TWAIN transfer is running, so a second OK press cannot post ID_OKBTN again;
        /// it is cleared only when message 1027 finishes or cancels the transfer.
        /// </summary>
        private bool IsLockBtn = false;
        /// <summary>
        /// Milliseconds; stays 10000 unless the tw_message timeout setting parses as an integer in
        /// OnLoad.
        /// </summary>
        private int WaitMsgTimeOut = 10000;

        /// <summary>
        /// Reading dialog kept alive across TWAIN messages; null means no transfer is in progress,
        /// and the message handler creates, advances and disposes it.
        /// </summary>
        private ReadingDocumentDialog readImageDlg;

        [DllImport("kernel32.dll")]
        private static extern IntPtr GlobalLock(IntPtr hMem);
        [DllImport("kernel32.dll")]
        private static extern bool GlobalUnlock(IntPtr hMem);
        [DllImport("kernel32.dll")]
        private static extern IntPtr GlobalFree(IntPtr hMem);

        public SelectImageUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Identifies this screen as NTD03 to the base dialog; Return navigates to NTD02 and error
        /// Return paths go to NTD01.
        /// </summary>
        protected override MainMenu.DialogID GetDialogID()
        {
            return MainMenu.DialogID.NTD03;
        }


        #region ダイアログ制御
        /// <summary>
        /// ロード後に発生するイベント
        /// </summary>
        protected override void OnLoad(object sender, EventArgs e)
        {
            // Runs once per load, before ShowSearchDlg fills the grid.
            LogUtil.PutInfoLog("[DocList]Document List LOAD");

            // When earlier screens left no device or host name, the device and box are rebuilt
            // from the saved ConnectInfo settings, so GetImageBox below can still find the
            // selected box.
            if (Device.Equals("") || CabinetData.Instance().ServerHostName.Equals(""))
            {
                LogUtil.PutInfoLog("[DocList]SKIP DLG Device&BOX");
                setTitle();

                string tmpName = "";
                if (!string.IsNullOrEmpty(SetConfig.GetSetting(SetSections.ConnectInfo, "device_name")))
                {
                    tmpName = SetConfig.GetSetting(SetSections.ConnectInfo, "device_name");
                }
                //入力
                string tmpAddress = "";
                if (!string.IsNullOrEmpty(SetConfig.GetSetting(SetSections.ConnectInfo, "device_ipaddress")))
                {
                    tmpAddress = SetConfig.GetSetting(SetSections.ConnectInfo, "device_ipaddress");
                }
                string tmpPort = "";
                if (!string.IsNullOrEmpty(SetConfig.GetSetting(SetSections.ConnectInfo, "device_port")))
                {
                    tmpPort = SetConfig.GetSetting(SetSections.ConnectInfo, "device_port");
                }
                string tmpProtcol = "";
                if (!string.IsNullOrEmpty(SetConfig.GetSetting(SetSections.ConnectInfo, "device_protcol")))
                {
                    tmpProtcol = SetConfig.GetSetting(SetSections.ConnectInfo, "device_protcol");
                }
                // The label text takes the form "name (address)"; with both settings empty it
                // becomes " ()".
                Device = tmpName + " (" + tmpAddress + ")";
                CabinetData.Instance().ServerHostName = tmpName;
                CabinetData.Instance().ServerIpAddress = tmpAddress;
                CabinetData.Instance().ServerPortNo = Convert.ToInt32(tmpPort);
                // The port and the box values below must be numeric, because Convert.ToInt32
                // throws on an empty or non-numeric string; only a protocol value of exactly "1"
                // turns SSL on.
                CabinetData.Instance().ServerSSL = tmpProtcol.Equals("1") ? true : false;

                string boxid = "";
                if (!string.IsNullOrEmpty(SetConfig.GetSetting(SetSections.ConnectInfo, "box_id")))
                {
                    boxid = SetConfig.GetSetting(SetSections.ConnectInfo, "box_id");
                }
                string boxname = SetConfig.GetSetting(SetSections.ConnectInfo, "box_name");
                if (!string.IsNullOrEmpty(SetConfig.GetSetting(SetSections.ConnectInfo, "box_name")))
                {
                    boxname = SetConfig.GetSetting(SetSections.ConnectInfo, "box_name");
                }
                string boxpass = "0";
                if (!string.IsNullOrEmpty(SetConfig.GetSetting(SetSections.ConnectInfo, "box_pass")))
                {
                    boxpass = SetConfig.GetSetting(SetSections.ConnectInfo, "box_pass");
                }
                string boxdocnum = "0";
                if (!string.IsNullOrEmpty(SetConfig.GetSetting(SetSections.ConnectInfo, "box_docnum")))
                {
                    boxdocnum = SetConfig.GetSetting(SetSections.ConnectInfo, "box_docnum");
                }

                // A one-entry box list with status 0 stands in for a server reply, so the box
                // chosen from settings is the only one the cabinet knows about.
                ImageBoxList imageBoxList = new ImageBoxList();
                imageBoxList.resultsNum = 1;
                imageBoxList.statusCode = 0;
                imageBoxList.totalNum = 1;
                ImageBox[] imageBoxes = new ImageBox[1];
                imageBoxes[0] = new ImageBox();
                imageBoxes[0].boxid = Convert.ToInt32(boxid);
                imageBoxes[0].boxname = boxname;
                imageBoxes[0].boxattributes = Convert.ToInt32(boxpass);
                imageBoxes[0].docNum = Convert.ToInt32(boxdocnum);

                imageBoxList.results = imageBoxes;

                // SelectBoxid must match the boxid in this list, or GetImageBox at the next step
                // cannot find it.
                CabinetData.Instance().ImageBoxListCabinet = imageBoxList;
                CabinetData.Instance().SelectBoxid = Convert.ToInt32(boxid);
            }

            // Reads the selected box either from the rebuilt list or from the list filled by
            // earlier screens; the box name feeds the label below.
            ImageBox imagebox = CabinetData.Instance().GetImageBox(CabinetData.Instance().SelectBoxid);
            Box = imagebox.boxname;

            ObjectionLabel1.Text = GetName(NameSections.DocumentList, "doc_information");
            ObjectionLabel2.Text = GetName(NameSections.DocumentList, "device_lable") + Device;
            ObjectionLabel3.Text = GetName(NameSections.DocumentList, "box_lable") + Box;
            ObjectionColumn.Text = GetName(NameSections.DocumentList, "groupbox_lable");
            ObjectionButton3.Text = GetName(NameSections.DocumentList, "delete_button");
            ObjectionButton5.Text = GetName(NameSections.DocumentList, "ok_button");
            ObjectionButton2.Text = GetName(NameSections.DocumentList, "update_button");
            ObjectionCheckBox1.Text = GetName(NameSections.DocumentList, "auto_deletefile");
            ObjectionCheckBox2.Text = GetName(NameSections.DocumentList, "message_display");
            ObjectionButton4.Text = GetName(NameSections.DocumentList, "return_button");
            ObjectionButton6.Text = GetName(NameSections.DocumentList, "cancel_button");


            ObjectionButton7.Text = GetName(NameSections.DocumentList, "help_button");

            //バインドするテーブルを用意する。
            DataTable table = dataSet1.Tables.Add("DocumentList");
            //テーブルに列を追加する。
            table.Columns.Add(GetName(NameSections.DocumentList, "list_column_name"), Type.GetType("System.String"));
            // Column order matters: the code addresses cells by index 0 to 4 (name, date, size,
            // kind, docid), and the headers come from the localized names. Size is typed UInt64,
            // so numeric sort and the "#,#" format work on it.
            table.Columns.Add(GetName(NameSections.DocumentList, "list_column_date"), Type.GetType("System.String"));
            table.Columns.Add(GetName(NameSections.DocumentList, "list_column_size"), Type.GetType("System.UInt64"));
            table.Columns.Add(GetName(NameSections.DocumentList, "list_column_kind"), Type.GetType("System.String"));
            // Holds the document id for each row; the column is hidden in the grid after binding.
            table.Columns.Add("docid", Type.GetType("System.String"));

            string sort = "";
            string sortcolumn = "";
            if (!string.IsNullOrEmpty(SetConfig.GetSetting(SetSections.Environment, "sort_documentlist")))
            {
                sort = SetConfig.GetSetting(SetSections.Environment, "sort_documentlist");

                // The saved sort string takes the form "[column] ASC|DESC"; the column name
                // between the brackets is checked against this table.
                int iStr = sort.IndexOf('[');
                int iEnd = sort.IndexOf(']');
                if (iStr >= 0 && iEnd > 0)
                {
                    // The length iEnd - 1 assumes the bracket opens at index 0; for "[Date] DESC",
                    // iStr is 0 and iEnd is 5, so the result is Substring(1, 4) = "Date".
                    sortcolumn = sort.Substring(iStr + 1, iEnd - 1);
                }
                // A saved sort that names a column absent from this table is discarded, for
                // example after the localized column names change, so DefaultView.Sort is never
                // given an unknown column.
                if (!table.Columns.Contains(sortcolumn))
                {
                    sort = "";
                    sortcolumn = "";
                }
            }
            if (!string.IsNullOrEmpty(sort))
            {
                table.DefaultView.Sort = sort;
            }
            else
            {
                // With no usable saved sort, the list falls back to date ascending.
                table.DefaultView.Sort = "[" + GetName(NameSections.DocumentList, "list_column_date") + "] ASC";
            }
            // Binding triggers dataGridView1_DataBindingComplete, which enables or disables Delete
            // and OK according to the row count.
            dataGridView1.DataSource = table;
            // Hiding works only after binding, because the docid column exists only once the
            // DataSource is set.
            dataGridView1.Columns["docid"].Visible = false;


            string tmp = "";
            if (!string.IsNullOrEmpty(SetConfig.GetSetting(SetSections.Environment, "readfile_delete")))
            {
                tmp = SetConfig.GetSetting(SetSections.Environment, "readfile_delete");
            }
            // Only a stored "1" checks auto delete; setting Checked raises CheckedChanged, which
            // saves "1" again.
            if (tmp.Equals("1"))
            {
                ObjectionCheckBox1.Checked = true;
            }

            string tmp2 = "";
            if (!string.IsNullOrEmpty(SetConfig.GetSetting(SetSections.Environment, "filesmsg_view_setting")))
            {
                tmp2 = SetConfig.GetSetting(SetSections.Environment, "filesmsg_view_setting");
            }
            // In standard mode the multi-document message option does not apply, so its box is
            // disabled and its saved state is not loaded.
            if (CabinetData.Instance().ExecType == EXECTYPE.EXECTYPE_STANDALONE)
            {
                ObjectionCheckBox2.Enabled = false;
            }
            else
            {
                if (tmp2.Equals("1"))
                {
                    ObjectionCheckBox2.Checked = true;
                }
            }

            // An unparsable value is logged and the previous timeout is kept.
            if (!string.IsNullOrEmpty(NtdConfig.GetSetting(NtdSections.TimeOut, "tw_message")))
            {
                try
                {
                    WaitMsgTimeOut = Convert.ToInt32(NtdConfig.GetSetting(NtdSections.TimeOut, "tw_message"));
                }
                catch (Exception e2)
                {
                    LogUtil.PutFatalLog("[DocList]GetTimeOut Error");
                    LogUtil.PutFatalLog(e2);
                }
            }
            LogUtil.PutInfoLog("ﾄﾞｷｭﾒﾝﾄ一覧画面：<-INI[tw_message]" + WaitMsgTimeOut);

            // Splits the grid width minus 5 into sevenths: name, date and size get two each, kind
            // gets one. For a width of 500: 495 / 7 = 70, giving 140, 140, 140 and 70.
            dataGridView1.Columns[0].Width = ((dataGridView1.Width - 5) / 7 * 2);
            dataGridView1.Columns[1].Width = ((dataGridView1.Width - 5) / 7 * 2);
            dataGridView1.Columns[2].Width = ((dataGridView1.Width - 5) / 7 * 2);
            dataGridView1.Columns[3].Width = ((dataGridView1.Width - 5) / 7);
        }

        /// <summary>
        /// Maps each control to its localized tooltip text for the base class help display.
        /// </summary>
        protected override Dictionary<Control, string> CreateHelpList()
        {
            Dictionary<Control, string> helpList = new Dictionary<Control, string>();
            helpList.Add(ObjectionButton5, GetName(NameSections.DocumentList, "ok_btn_tip"));
            helpList.Add(ObjectionButton2, GetName(NameSections.DocumentList, "update_btn_tip"));
            helpList.Add(ObjectionButton1, GetName(NameSections.DocumentList, "setting_btn_tip"));
            helpList.Add(ObjectionButton6, GetName(NameSections.DocumentList, "cancel_btn_tip"));
            helpList.Add(ObjectionButton3, GetName(NameSections.DocumentList, "delete_btn_tip"));
            helpList.Add(dataGridView1, GetName(NameSections.DocumentList, "list_tip"));
            helpList.Add(ObjectionButton4, GetName(NameSections.DocumentList, "return_btn_tip"));
            helpList.Add(ObjectionCheckBox1, GetName(NameSections.DocumentList, "auto_deletefile_tip"));
            helpList.Add(ObjectionCheckBox2, GetName(NameSections.DocumentList, "message_display_tip"));
            return helpList;
        }

        private void InsertTestText()
        {
            DataRow newRow = ((DataTable)dataGridView1.DataSource).NewRow();
            newRow[0] = "打ち合わせ議事録.pdf";
            newRow[1] = "2007/10/01 12:00";
            newRow[2] = "2127byte";
            newRow[3] = "PDF";
            ((DataTable)dataGridView1.DataSource).Rows.Add(newRow);

            DataRow newRow2 = ((DataTable)dataGridView1.DataSource).NewRow();
            newRow2[0] = "会議資料.jpg";
            newRow2[1] = "2007/10/02 12:00";
            newRow2[2] = "512byte";
            newRow2[3] = "JPEG";
            ((DataTable)dataGridView1.DataSource).Rows.Add(newRow2);

            DataRow newRow3 = ((DataTable)dataGridView1.DataSource).NewRow();
            newRow3[0] = "決議資料.tif";
            newRow3[1] = "2007/10/03 12:00";
            newRow3[2] = "450byte";
            newRow3[3] = "TIFF";
            ((DataTable)dataGridView1.DataSource).Rows.Add(newRow3);
        }

        #endregion

        #region ボタンイベント
        /// <summary>
        /// リターンボタン押下
        /// </summary>
        private void ObjectionButton4_Click(object sender, EventArgs e)
        {
            LogUtil.PutInfoLog("[DocList]Return Click");
            // Clearing DefaultSearch stops the automatic search when this screen is shown again.
            DefaultSearch = false;
            ((MainMenu)ParentForm).NextDialogID = MainMenu.DialogID.NTD02;
        }

        /// <summary>
        /// OKボタン押下
        /// </summary>
        private void ObjectionButton5_Click(object sender, EventArgs e)
        {
            // Collects the selected rows into CabinetData and then either downloads them directly
            // (standard mode) or hands control to the TWAIN side.
            LogUtil.PutInfoLog("[DocList]OK Click");

            lock (CabinetData.Instance().LocalFilePath)
            {
                if (CabinetData.Instance().ExecType == NetworkTWAINDriver.Classes.EXECTYPE.EXECTYPE_STANDALONE)
                {
                    // In standard mode a target folder must be chosen first; the last folder used
                    // is preselected and the new one is saved back to settings.
                    FolderBrowserDialog folderBrowserDlg = new FolderBrowserDialog();
                    folderBrowserDlg.Description = GetName(NameSections.DocumentList, "dirdlg_text");
                    string OPENPATH = SetConfig.GetSetting(NetworkTWAINDriver.Classes.Codes.SetSections.Environment, "lastopen_directry");
                    if ((OPENPATH != null) && !OPENPATH.Equals(""))
                    {
                        folderBrowserDlg.SelectedPath = OPENPATH;
                    }

                    LogUtil.PutInfoLog("[DocList]View Directry CommnDlg");
                    DialogResult dlgResult = folderBrowserDlg.ShowDialog(this);
                    // Cancelling the folder dialog ends the whole OK action before any selection
                    // is stored.
                    if (dlgResult == DialogResult.OK)
                    {
                        //キャビネットへ設定
                        CabinetData.Instance().LocalFilePath = folderBrowserDlg.SelectedPath;
                        SetConfig.Save(NetworkTWAINDriver.Classes.Codes.SetSections.Environment, "lastopen_directry", CabinetData.Instance().LocalFilePath);
                    }
                    else
                    {
                        folderBrowserDlg.Dispose();
                        return;
                    }
                    folderBrowserDlg.Dispose();
                }
                // In TWAIN mode no download happens here; the handler is subscribed and the parent
                // thread is notified, and the work then proceeds through
                // SelectImageUserControl_TWAINMessageEvent.
                if (CabinetData.Instance().ExecType == EXECTYPE.EXECTYPE_VIATWAIN)
                {
                    // When more than one row is selected and the message option is on, a notice is
                    // shown first.
                    if ((dataGridView1.SelectedRows.Count > 1) && this.ObjectionCheckBox2.Checked)
                    {
                        LogUtil.PutInfoLog("[DocList]View OnePage Warnning Dlg");
                        AttentionOnSelectDocumentsDialog attent = new AttentionOnSelectDocumentsDialog();
                        attent.ShowDialog(this.ParentForm);
                        attent.Dispose();

                        // After the notice closes, the checkbox is set from the stored
                        // filesmsg_view_setting value; a missing value or anything other than "1"
                        // clears it.
                        string tmp = "";
                        if (!string.IsNullOrEmpty(SetConfig.GetSetting(SetSections.Environment, "filesmsg_view_setting")))
                        {
                            tmp = SetConfig.GetSetting(SetSections.Environment, "filesmsg_view_setting");
                        }
                        if (tmp.Equals("1"))
                        {
                            this.ObjectionCheckBox2.Checked = true;
                        }
                        else
                        {
                            this.ObjectionCheckBox2.Checked = false;
                        }
                    }
                    // Nothing is subscribed or posted when no row is selected.
                    if (dataGridView1.SelectedRows.Count > 0)
                    {
                        // The handler stays subscribed until message 1027 finishes or cancels the
                        // transfer, and is removed there.
                        TwainMessageEvent +=
                            new TwainMessageEventHandler(SelectImageUserControl_TWAINMessageEvent);
                        LogUtil.PutInfoLog("[DocList]Add TWAIN DS MessageHandller");

                        //選択された行のドキュメントIDをキャビネットへ
                        string[] docids;
                        docids = new string[dataGridView1.SelectedRows.Count];
                        // Fills docids from the last SelectedRows entry to the first, taking the
                        // hidden docid cell (column 4) of each row. With 3 rows: i=0 reads j=2,
                        // i=1 reads j=1, i=2 reads j=0.
                        for (int i = 0, j = docids.Length - 1; i < docids.Length; i++, j--)
                        {
                            docids[i] = dataGridView1.SelectedRows[j].Cells[4].Value.ToString();
                        }
                        // The index starts at 0; the reading dialog advances through SelectDocid
                        // using this shared index.
                        CabinetData.Instance().SelectDocid = docids;
                        CabinetData.Instance().SelectDocidIndex = 0;
                        LogUtil.PutInfoLog("[DocList]Select Doc Num = " + docids.Length);

                        // The guard and the disabled OK button stay in place until message 1027
                        // resets IsLockBtn and re-enables OK.
                        if (!IsLockBtn)
                        {
                            IsLockBtn = true;
                            ObjectionButton5.Enabled = false;

                            // Posts to the thread id held in ParentHandle; the return value is
                            // only logged, and a false result leaves the button locked.
                            bool ret = TWAINMessage.WINAPI_PostThreadMessage(
                                            (uint)(int)((MainMenu)ParentForm).ParentHandle,
                                            (int)TWAINMessage.MessageCode.ID_OKBTN,
                                            IntPtr.Zero,
                                            IntPtr.Zero);

                            LogUtil.PutInfoLog("[DocList]UI -> TWAIN DS:ID_OKBTN:ret=" + ret);
                        }
                    }
                }
                else
                {
                    //選択された行のドキュメントIDをキャビネットへ
                    string[] docids;
                    // Same reverse-order copy of the selected rows' ids as in the TWAIN branch.
                    docids = new string[dataGridView1.SelectedRows.Count];
                    for (int i = 0, j = docids.Length - 1; i < docids.Length; i++, j--)
                    {
                        docids[i] = dataGridView1.SelectedRows[j].Cells[4].Value.ToString();
                    }
                    // The standard download loop below overwrites SelectDocidIndex on each pass.
                    CabinetData.Instance().SelectDocidIndex = 0;
                    CabinetData.Instance().SelectDocid = docids;

                    LogUtil.PutInfoLog("[DocList]STD DL IMG ");
                    // One reading dialog is reused for every document; it is shown modally once
                    // per index.
                    ReadingDocumentDialog readdlg = new ReadingDocumentDialog((uint)(int)((MainMenu)ParentForm).ParentHandle);

                    int docIndex;
                    // After the loop, docIndex is the number of documents handled: docids.Length
                    // when all succeed, or the index where Cancel, Return or an error stopped it.
                    for (docIndex = 0; docIndex < docids.Length; docIndex++)
                    {
                        // The dialog reads the document to fetch from SelectDocid at this index.
                        CabinetData.Instance().SelectDocidIndex = docIndex;
                        readdlg.ShowDialog(this.ParentForm);
                        // Network and not-found errors both show the same not-found notice with
                        // retry.
                        if ((readdlg.WorkingDlgResult == WORKINGDIALOG_RESULT.RESULT_ERROR_NW)
                            || (readdlg.WorkingDlgResult == WORKINGDIALOG_RESULT.RESULT_ERROR_NOT_FOUND))
                        {
                            LogUtil.PutInfoLog("[DocList]STD VIEW Error DLG ");
                            NotificationPopDlg error =
                                new NotificationPopDlg(false, WORKINGDIALOG_RESULT.RESULT_ERROR_NOT_FOUND);
                            error.ShowDialog(this.ParentForm);

                            //ERROR発生時の処理(リトライ or 終了)
                            if (error.NotifiDialogResult == NetworkTWAINDriver.Classes.Codes.NotifiDialogResult.Retry)
                            {
                                LogUtil.PutInfoLog("[DocList]STD Error Dlg Retry ");
                                error.Dispose();
                                error = null;
                                // Decrementing before continue makes the loop's increment land on
                                // the same index, so the same document is fetched again.
                                docIndex--;
                                continue;
                            }
                            else if (error.NotifiDialogResult == NetworkTWAINDriver.Classes.Codes.NotifiDialogResult.Return)
                            {
                                // Return sends the user back to NTD01 and stops the loop; no
                                // further documents are fetched.
                                LogUtil.PutInfoLog("[DocList]STD Error Dlg Return");
                                ((MainMenu)ParentForm).NextDialogID = MainMenu.DialogID.NTD01;

                                error.Dispose();
                                error = null;

                                break;
                            }
                            else
                            {
                                LogUtil.PutInfoLog("[DocList]STD Error Dlg Cancel");

                                error.Dispose();
                                error = null;

                                break;
                            }
                        }
                        else if (readdlg.WorkingDlgResult != WORKINGDIALOG_RESULT.RESULT_NOERROR)
                        {
                            // A cancel or any other error in the reading dialog stops the loop at
                            // the current index, so that document is not counted as handled.
                            LogUtil.PutInfoLog("[DocList]STD DL Cancel");
                            break;
                        }
                    }
                    // Auto delete removes from the device as many documents as were handled. For
                    // example, with 3 selected and a cancel on the second, docIndex is 1 and one
                    // document is deleted; a docIndex of 0 deletes nothing.
                    if (ObjectionCheckBox1.Checked)
                    {
                        LogUtil.PutInfoLog("[DocList]STD SERVER FILE DELETE");
                        DeleteRowImage(docIndex);
                    }
                    readdlg.Dispose();
                }
            }
        }

        /// <summary>
        /// Handles TWAIN data source messages on the UI side, and only in TWAIN mode: 1025 delivers
        /// an image and advances the transfer, 1027 ends or cancels it, and any other message
        /// closes the reading dialog.
        /// </summary>
        private void SelectImageUserControl_TWAINMessageEvent(object sender, TwainMessageEventArgs e)
        {
            if (CabinetData.Instance().ExecType == NetworkTWAINDriver.Classes.EXECTYPE.EXECTYPE_VIATWAIN)
            {
                switch (e.MessageType)
                {
                    // Each 1025 message means the data source is ready for the next image; the
                    // code first picks up the file path it shared, then starts, continues or
                    // finishes the reading dialog.
                    case (int)TWAINMessage.TWAIN_WM_MESSAGE.TWM_GETIMAGEDATA: //IMXFER_DATA
                        try
                        {
                            SharedMemory mem = new SharedMemory("NTD_SHAREMAPPING_FILENAME");
                            // The file path is read from the named shared memory mapping, using
                            // the first message parameter.
                            string file = mem.ReadMessage(Convert.ToUInt32(((IntPtr)e.Param[0]).ToInt32()));

                            // The named event is set only after the path has been read, so the
                            // other side can reuse the shared memory; any failure here is
                            // swallowed and LocalFilePath keeps its old value.
                            EventWaitHandle evh = EventWaitHandle.OpenExisting("NTD_GETIMAGEDATA_EVENT");
                            //共有メモリ取得完了通知
                            evh.Set();
                            evh.Close();
                            CabinetData.Instance().LocalFilePath = Path.GetFullPath(file);
                        }
                        catch
                        {
                        }
                        // The loop repeats only when the user chooses Retry on the error notice;
                        // every other path returns.
                        while (true)
                        {
                            LogUtil.PutInfoLog("[DocList]TWAIN MSG GET IMG");
                            // The first 1025 creates and shows the reading dialog modally; later
                            // 1025 messages arrive while it is open and take the else branch.
                            if (readImageDlg == null)
                            {
                                readImageDlg = new ReadingDocumentDialog((uint)(int)((MainMenu)ParentForm).ParentHandle);
                                readImageDlg.ShowDialog(this.ParentForm);
                            }
                            else
                            {
                                // More pages of the current document come first, then the next
                                // document while SelectDocidIndex is below the number of selected
                                // ids.
                                if (readImageDlg.IsNextPage)
                                {
                                    // Returns at once, because the next 1025 message drives the
                                    // following step.
                                    readImageDlg.NextBmpConvStart();
                                    //まだ続きの処理がある
                                    return;
                                }
                                else
                                {
                                    //まだ続きの処理がある
                                    if (CabinetData.Instance().SelectDocid.Length > (CabinetData.Instance().SelectDocidIndex))
                                    {
                                        // Starts the download of the document at the current
                                        // SelectDocidIndex; the next 1025 continues from there.
                                        readImageDlg.DocumentDownLoadStart();
                                        //まだ続きの処理がある
                                        return;
                                    }
                                }
                            }

                            //画像データのすべてを送り終わった。
                            if (readImageDlg == null)
                            {
                                //DSの後処理は既に行われたので、本処理はスキップ。
                                return;
                            }
                            //TWAIN DSエラー
                            if (readImageDlg.WorkingDlgResult == WORKINGDIALOG_RESULT.RESULT_ERROR_FILE)
                            {
                                // A file error from the data source ends handling here without the
                                // retry notice.
                                return;
                            }
                            // Reached once the modal dialog has closed, or when there is no next
                            // page and no next document. If a 1027 message already cleared
                            // readImageDlg, the method has returned just above.
                            LogUtil.PutInfoLog("[DocList]TWAIN MSG VIEW Error DLG");

                            NotificationPopDlg error =
                                new NotificationPopDlg(true, WORKINGDIALOG_RESULT.RESULT_ERROR_NOT_FOUND);
                            error.ShowDialog(this.ParentForm);

                            //ERROR発生時の処理(リトライ or 終了)
                            if (error.NotifiDialogResult == NetworkTWAINDriver.Classes.Codes.NotifiDialogResult.Retry)
                            {
                                LogUtil.PutInfoLog("[DocList]TWAIN MSG ErrorDlg Retry");
                                // Retry disposes the dialog so the next loop pass builds a fresh
                                // one and starts the transfer again.
                                this.Refresh();
                                if (readImageDlg != null)
                                {
                                    readImageDlg.Dispose();
                                    readImageDlg = null;
                                }
                            }
                            else if (error.NotifiDialogResult == NetworkTWAINDriver.Classes.Codes.NotifiDialogResult.Return)
                            {
                                LogUtil.PutInfoLog("[DocList]TWAIN MSG ErrorDlg Return <- Destroy");
                                error.Dispose();
                                return;
                            }
                            else
                            {
                                LogUtil.PutInfoLog("[DocList]TWAIN MSG ErrorDlg Cancel");

                                // Cancel tells the parent thread to discard the image data; the
                                // dialog is left for 1027 to clean up.
                                TWAINMessage.WINAPI_PostThreadMessage(
                                        (uint)(int)((MainMenu)ParentForm).ParentHandle,
                                        (int)TWAINMessage.MessageCode.NTD_DELETEIMAGEDATA,
                                        IntPtr.Zero,
                                        IntPtr.Zero);
                                error.Dispose();
                                return;
                            }
                            error.Dispose();
                            error = null;
                        }

                    // The first parameter equal to 1 means a normal end; any other value is a
                    // cancel. With a null parameter both branches are skipped, and only the event
                    // signal and button re-enable run.
                    case (int)TWAINMessage.TWAIN_WM_MESSAGE.TWM_TERMINATEIMAGEDATA: //IMXFER_END
                        LogUtil.PutInfoLog("[DocList]TWAIN MSG End & Cancel");
                        if (e.Param != null)
                        {
                            LogUtil.PutInfoLog("[DocList]NTD_TERMINATEIMAGEDATA = " + e.Param[0].ToString());
                            if (1 == System.Convert.ToInt32(e.Param[0].ToString()))
                            {
                                LogUtil.PutInfoLog("[DocList]TWAIN MSG End");
                                if (readImageDlg != null)
                                {
                                    // Evaluates as (all ids consumed and no next page) or (dialog
                                    // result not 0), because && binds tighter than ||. So an error
                                    // result finishes the transfer even with documents left.
                                    if ((CabinetData.Instance().SelectDocid.Length <= CabinetData.Instance().SelectDocidIndex)
                                        && !readImageDlg.IsNextPage
                                        || readImageDlg.WorkingDlgResult != WORKINGDIALOG_RESULT.RESULT_NOERROR)
                                    {
                                        LogUtil.PutInfoLog("[DocList]TWAIN MSG IMG All Finish");

                                        // Server copies are deleted only when the dialog result is
                                        // 0; the count passed is SelectDocidIndex, the number of
                                        // ids consumed.
                                        if (ObjectionCheckBox1.Checked
                                            && (readImageDlg.WorkingDlgResult == WORKINGDIALOG_RESULT.RESULT_NOERROR))
                                        {
                                            LogUtil.PutInfoLog("[DocList]TWAIN SERVER FILE DELETE");
                                            DeleteRowImage(CabinetData.Instance().SelectDocidIndex);
                                        }
                                        readImageDlg.Close();
                                        readImageDlg.Dispose();
                                        readImageDlg = null;

                                        // Unlocking, unsubscribing and clearing the temporary file
                                        // paths together return the screen to its idle state,
                                        // ready for the next OK.
                                        IsLockBtn = false;

                                        TwainMessageEvent -= new TwainMessageEventHandler(SelectImageUserControl_TWAINMessageEvent);
                                        CabinetData.Instance().ClearTmpFileFullPath();
                                    }
                                }
                            }
                            else
                            {
                                LogUtil.PutInfoLog("[DocList]TWAIN MSG IMG Cancel");

                                if (readImageDlg != null)
                                {
                                    // DoCancel runs before Close so the dialog can stop its work;
                                    // the user is then shown the configured cancel warning, or
                                    // empty text when it is unset.
                                    readImageDlg.DoCancel();
                                    readImageDlg.Close();
                                    readImageDlg.Dispose();
                                    readImageDlg = null;

                                    string err = "";
                                    if (!string.IsNullOrEmpty(NameConfig.GetSetting(NameSections.ErrDialog, "documenterr_cancel")))
                                    {
                                        err = NameConfig.GetSetting(NameSections.ErrDialog, "documenterr_cancel");
                                    }
                                    string title = "";
                                    if (!string.IsNullOrEmpty(NameConfig.GetSetting(NameSections.ErrDialog, "documenterr_title")))
                                    {
                                        title = NameConfig.GetSetting(NameSections.ErrDialog, "documenterr_title");
                                    }

                                    MessageBox.Show(this.ParentForm,
                                        err,
                                        title,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);

                                    IsLockBtn = false;

                                    TwainMessageEvent -= new TwainMessageEventHandler(SelectImageUserControl_TWAINMessageEvent);
                                    CabinetData.Instance().ClearTmpFileFullPath();
                                }
                            }
                        }

                        // Always signalled, even when Param is null, so the data source side
                        // waiting on this named event can proceed.
                        EventWaitHandle evhr = EventWaitHandle.OpenExisting("NTD_TERMINATEIMAGEDATA_EVENT");
                        evhr.Set();
                        evhr.Close();

                        // Waits one second before re-enabling OK; OK comes back only if the dialog
                        // was torn down above and the grid still has rows.
                        System.Threading.Thread.Sleep(1000);
                        if (readImageDlg == null)
                        {
                            if (((DataTable)dataGridView1.DataSource).Rows.Count > 0)
                            {
                                ObjectionButton5.Enabled = true;
                            }
                        }
                        break;
                    // Any other message type closes the reading dialog, but it leaves the lock and
                    // the subscription in place.
                    default:
                        if (readImageDlg != null)
                        {
                            readImageDlg.Close();
                            readImageDlg.Dispose();
                            readImageDlg = null;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Deletes every selected row; the count comes from SelectedRows.
        /// </summary>
        private WORKINGDIALOG_RESULT DeleteRowImage()
        {
            return DeleteRowImage(dataGridView1.SelectedRows.Count);
        }

        /// <summary>
        /// MaxIndex is how many documents to delete from the device, counted from the start of
        /// SelectDocid. Returns RESULT_ERROR without any dialog when MaxIndex is 0 or less.
        /// </summary>
        private WORKINGDIALOG_RESULT DeleteRowImage(int MaxIndex)
        {

            LogUtil.PutInfoLog("[DocList]Delete Server Img Start");

            WORKINGDIALOG_RESULT ret = WORKINGDIALOG_RESULT.RESULT_ERROR;

            if (MaxIndex > 0)
            {
                // The deleting dialog works from MaxIndex and the ids stored in CabinetData; its
                // WorkingDlgResult decides between the error and success paths.
                DeleteingDocumentDialog d = new DeleteingDocumentDialog(MaxIndex);
                d.ShowDialog(this.ParentForm);
                ret = d.WorkingDlgResult;
                if (ret != WORKINGDIALOG_RESULT.RESULT_NOERROR)
                {
                    LogUtil.PutInfoLog("[DocList]Delete Server Img Error");
                    string err = "";
                    if (!string.IsNullOrEmpty(NameConfig.GetSetting(NameSections.ErrDialog, "documenterr_delerr")))
                    {
                        err = NameConfig.GetSetting(NameSections.ErrDialog, "documenterr_delerr");
                    }
                    string title = "";
                    if (!string.IsNullOrEmpty(NameConfig.GetSetting(NameSections.ErrDialog, "documenterr_title")))
                    {
                        title = NameConfig.GetSetting(NameSections.ErrDialog, "documenterr_title");
                    }
                    MessageBox.Show(this.ParentForm,
                    err,
                    title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                    // After any failure other than a network error, the list is reloaded through
                    // the update button, because the device may have deleted some of the
                    // documents.
                    if (ret != WORKINGDIALOG_RESULT.RESULT_ERROR_NW)
                    {
                        ObjectionButton2.PerformClick();
                    }
                }
                else
                {
                    LogUtil.PutInfoLog("[DocList]Delete Server Img Comp");
                    // SelectDocid holds the selected rows from the last to the first, so its first
                    // MaxIndex ids are the last MaxIndex selected rows: the last selected row is
                    // removed MaxIndex times. With 3 selected and MaxIndex 2, two rows go and the
                    // first stays selected.
                    for (int i = 0; i < MaxIndex; i++)
                    {
                        DataRowView rowview = dataGridView1.SelectedRows[dataGridView1.SelectedRows.Count - 1].DataBoundItem as DataRowView;
                        ((DataTable)dataGridView1.DataSource).Rows.Remove(rowview.Row);
                    }
                }
                d.Dispose();
                d = null;
            }
            return ret;
        }

        /// <summary>
        /// 削除ボタン押下
        /// </summary>
        private void ObjectionButton3_Click(object sender, EventArgs e)
        {
            // The confirmation comes first; with no row selected, a Yes does nothing.
            LogUtil.PutInfoLog("[DocList]Delete click");
            if (MessageBox.Show(GetName(NameSections.DocumentList, "deletemsg_text"),
                                        GetName(NameSections.DocumentList, "deletemsg_title"),
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question) == DialogResult.Yes)
            {
                LogUtil.PutInfoLog("[DocList]Delete YES");
                if (dataGridView1.SelectedRows.Count > 0)
                {
                    //選択された行のドキュメントIDをキャビネットへ
                    string[] docids;
                    // Stores the selected rows in the same reverse order as OK does, so
                    // DeleteRowImage and the deleting dialog read them from CabinetData.
                    docids = new string[dataGridView1.SelectedRows.Count];
                    for (int i = 0, j = docids.Length - 1; i < docids.Length; i++, j--)
                    {
                        docids[i] = dataGridView1.SelectedRows[j].Cells[4].Value.ToString();
                    }
                    CabinetData.Instance().SelectDocid = docids;
                    CabinetData.Instance().SelectDocidIndex = 0;
                    DeleteRowImage();
                }
            }
        }

        /// <summary>
        /// 更新ボタン押下
        /// </summary>
        private void ObjectionButton2_Click(object sender, EventArgs e)
        {
            // Reloads the whole list from the device.
            LogUtil.PutInfoLog("[DocList]update click");
            SerchingDocument();
        }


        /// <summary>
        /// ドキュメントを検索して画面に表示する
        /// </summary>
        private void SerchingDocument()
        {
            // Rows are cleared first, so after a cancel or error the grid stays empty.
            if (dataGridView1.Rows.Count > 0)
            {
                ((DataTable)dataGridView1.DataSource).Rows.Clear();
            }

            //ドキュメント取得処理
            LogUtil.PutInfoLog("[DocList]Seach Doc START");
            SearchingDocumentDialog searchingDlg = null;
            // Loops only while the user chooses Retry; success, Cancel and Return all break, and
            // the final dialog is disposed after the loop.
            while (true)
            {
                searchingDlg = new SearchingDocumentDialog();
                searchingDlg.ShowDialog(this.ParentForm);
                // On success the cabinet holds the fresh list, and its documents are appended in
                // server order; DefaultView.Sort then orders the display.
                if (searchingDlg.WorkingDlgResult == WORKINGDIALOG_RESULT.RESULT_NOERROR)
                {
                    LogUtil.PutInfoLog("[DocList]Seach Doc OK");
                    //ドキュメントリストオブジェクトを取得してデータを画面へ表示する
                    documentList = CabinetData.Instance().DocumentListCabinet;
                    // Each row stores name, entry date as text, size, type and docid at the same
                    // indexes as the table columns built in OnLoad.
                    foreach (Document doc in documentList.results)
                    {
                        DataRow newRow = ((DataTable)dataGridView1.DataSource).NewRow();
                        newRow[0] = doc.docname;
                        newRow[1] = doc.entryDate.ToString();
                        newRow[2] = doc.size;
                        newRow[3] = doc.doctypte;
                        newRow[4] = doc.docid;
                        ((DataTable)dataGridView1.DataSource).Rows.Add(newRow);
                    }
                    break;
                }
                else if (searchingDlg.WorkingDlgResult == WORKINGDIALOG_RESULT.RESULT_CANCEL)
                {
                    // Cancel leaves the grid empty without showing any error.
                    LogUtil.PutInfoLog("[DocList]Seach Doc CANCEL");
                    //なにもしない
                    break;
                }
                else
                {
                    LogUtil.PutInfoLog("[DocList]Seach Doc Error");
                    LogUtil.PutInfoLog("[DocList]VIEW Error Dlg");

                    // Retry loops to a new search dialog; Return clears DefaultSearch and goes to
                    // NTD01; any other choice stops.
                    NotificationPopDlg error = new NotificationPopDlg();
                    bool retry = false;
                    error.ShowDialog(this.ParentForm);

                    //ERROR発生時の処理(リトライ or 終了)
                    if (error.NotifiDialogResult == NetworkTWAINDriver.Classes.Codes.NotifiDialogResult.Retry)
                    {
                        LogUtil.PutInfoLog("[DocList]Error Dlg Retry");
                        this.Refresh();
                        retry = true;
                    }
                    else if (error.NotifiDialogResult == NetworkTWAINDriver.Classes.Codes.NotifiDialogResult.Return)
                    {
                        LogUtil.PutInfoLog("[DocList]Error Dlg Return");
                        // Prevents an automatic search when this screen is reopened after going
                        // back.
                        DefaultSearch = false;
                        ((MainMenu)ParentForm).NextDialogID = MainMenu.DialogID.NTD01;
                        break;
                    }
                    else
                    {
                        LogUtil.PutInfoLog("[DocList]Error Dlg Cancel");
                        break;
                    }

                    if (error != null)
                    {
                        error.Dispose();
                        error = null;
                    }
                    // Only the Retry path reaches this check, so retry is always true here.
                    if (!retry)
                    {
                        break;
                    }

                    // The failed search dialog is disposed before the next pass creates a new one.
                    searchingDlg.Dispose();
                    searchingDlg = null;
                }
            }
            if (searchingDlg != null)
            {
                searchingDlg.Dispose();
                searchingDlg = null;
            }
        }
        #endregion

        #region チェックボックスイベント
        private void ObjectionCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Saves "1" or "0"; OnLoad and the OK and TWAIN paths read this back as
            // readfile_delete.
            SetConfig.Save(NetworkTWAINDriver.Classes.Codes.SetSections.Environment, "readfile_delete", Convert.ToInt32(ObjectionCheckBox1.Checked).ToString());
        }

        private void ObjectionCheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            // Saves "1" or "0"; the TWAIN OK path re-reads it after the multi-document notice.
            SetConfig.Save(NetworkTWAINDriver.Classes.Codes.SetSections.Environment, "filesmsg_view_setting", Convert.ToInt32(ObjectionCheckBox2.Checked).ToString());
        }
        #endregion

        protected override void dataGridView1_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            DataTable resultTable = (DataTable)dataGridView1.DataSource;
            // Counts rows through DefaultView, so Delete and OK stay disabled whenever the table
            // is empty.
            if (resultTable.DefaultView.Count == 0)
            {
                ObjectionButton3.Enabled = false;
                ObjectionButton5.Enabled = false;
            }
            else
            {
                ObjectionButton3.Enabled = true;
                ObjectionButton5.Enabled = true;
            }
        }

        /// <summary>
        /// キャンセルボタン押下
        /// </summary>
        protected override void ObjectionButton6_Click(object sender, EventArgs e)
        {
            //OKボタンが押下できない場合はキャンセルできない
            if (dataGridView1.Rows.Count > 0)
            {
                // OK is disabled during a TWAIN transfer (while the list has rows), so Cancel is
                // ignored until message 1027 re-enables OK; an empty list always allows Cancel.
                if (!ObjectionButton5.Enabled)
                {
                    return;
                }
            }
            // Falls through to the base cancel handling in every other case.
            base.ObjectionButton6_Click(sender, e);
        }

        public override void ShowSearchDlg()
        {
            // When DefaultSearch is set the list is loaded automatically, and the first row is
            // made current and selected, so OK can act at once.
            if (DefaultSearch)
            {
                SerchingDocument();
                if (dataGridView1.Rows.Count > 0)
                {
                    dataGridView1.ClearSelection();
                    dataGridView1.CurrentCell = dataGridView1[0, 0];
                    dataGridView1.Rows[0].Selected = true;
                }
            }
            if (dataGridView1.Columns.Count > 2)
            {
                // Shows sizes with thousands separators, for example 2127 as "2,127byte". With the
                // "#" pattern a size of 0 shows just "byte".
                dataGridView1.Columns[2].DefaultCellStyle.Format = "#,#byte";
                dataGridView1.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            }
        }

    }
}
