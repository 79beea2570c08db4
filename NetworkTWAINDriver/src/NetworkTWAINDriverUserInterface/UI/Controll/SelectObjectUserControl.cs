/*
 * Supplies a base screen that puts a configured title on the hosting form and shows rows from a
 * DataTable in dataGridView1. When the current cell changes, the control keeps a detached copy of
 * the selected row. After a sort it finds that copy again, reselects the matching row and saves
 * the sort string under a key chosen by GetDialogID. Derived screens override GetDialogID,
 * CreateHelpList and ShowSearchDlg, and ShowSearchDlg runs once on the first Paint. TWAIN messages
 * that reach TWAINGetTWAINMessage are passed on to every subscriber of TwainMessageEvent.
 */
using NetworkTWAINDriver;
using NetworkTWAINDriver.Classes;
using NetworkTWAINDriver.Classes.Cfg;
using NetworkTWAINDriver.Classes.Codes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MainMenu = NetworkTWAINDriver.MainMenu;

namespace NetworkTWAINDriverUserInterface.UI.Controll
{
    public partial class SelectObjectUserControl : UserControl
    {
        //内部変数
        protected string StartState = "";

        /// <summary>
        /// Holds a copy of the last selected row, made with NewRow so it is never added to the
        /// table. It stays null until a row is selected, and dataGridView1_Sorted uses it to find
        /// the same record after the rows are reordered.
        /// </summary>
        protected DataRow dr;

        //外部公開プロパティー
        private SelectObjectUserControl forwordpage;
        /// <summary>
        /// Only stores a reference; nothing in this class reads it.
        /// </summary>
        public SelectObjectUserControl ForwordPage
        {
            get { return forwordpage; }
            set { forwordpage = value; }
        }

        /// <summary>
        /// The base returns NTD00, and derived screens override this. The value chooses the saved
        /// sort key and the help topic.
        /// </summary>
        protected virtual MainMenu.DialogID GetDialogID()
        {
            return MainMenu.DialogID.NTD00;
        }
        //外部公開プロパティー
        public MainMenu.DialogID PageDialogID
        {
            get
            {
                return GetDialogID();
            }
        }
        /// <summary>
        /// These are static, so every instance of this control and its derived screens shares the
        /// same values.
        /// </summary>
        protected static string Device = "";
        protected static string Box = "";
        /// <summary>
        /// Set on the first Paint so that ShowSearchDlg runs only once for each instance.
        /// </summary>
        bool isFirst = false;

        public bool ShowSerchDialog
        {
            get { return DefaultSearch; }
            set { DefaultSearch = value; }
        }

        public SelectObjectUserControl()
        {
            InitializeComponent();
            // Mono's grid raises DataBindingComplete only when DataSource is set, not when the rows
            // of the bound table change, so the list's own changes are passed on to the handler.
            dataGridView1.DataSourceChanged += delegate
            {
                DataTable table = dataGridView1.DataSource as DataTable;
                if (table != null)
                {
                    table.DefaultView.ListChanged += delegate (object s, System.ComponentModel.ListChangedEventArgs e)
                    {
                        dataGridView1_DataBindingComplete(dataGridView1, new DataGridViewBindingCompleteEventArgs(e.ListChangedType));
                    };
                }
            };
        }

        //アスタリスク固定かどうか
        protected bool DefaultSearch = false;

        /// <summary>
        /// Never assigned here, so a derived screen must set it before calling GetSetting(key) or
        /// SetValue.
        /// </summary>
        protected SetSections setSection;

        /// <summary>
        /// setTitle looks up title_name in this section first and falls back to MainWindow.
        /// </summary>
        protected NameSections nameSection = NameSections.MainWindow;

        protected NtdSections nsuSection;

        /// <summary>
        /// The backing delegate for TwainMessageEvent; it is null while there are no subscribers.
        /// </summary>
        private TwainMessageEventHandler twainMessageHandler;

        /// <summary>
        /// Carries a TWAIN message id, cast to int, and its parameters. The internal constructor
        /// means only code in this assembly can create it.
        /// </summary>
        public class TwainMessageEventArgs : EventArgs
        {


            private int messageType;

            private object[] param;

            internal TwainMessageEventArgs()
            {
            }

            public int MessageType
            {
                get
                {
                    return messageType;
                }
                set
                {
                    messageType = value;
                }
            }

            public object[] Param
            {
                get
                {
                    return param;
                }
                set
                {
                    param = value;
                }
            }
        }


        public delegate void TwainMessageEventHandler(object sender, TwainMessageEventArgs e);


        public event TwainMessageEventHandler TwainMessageEvent
        {
            // Synchronized locks on the instance, so two threads subscribing or unsubscribing at
            // once cannot lose a handler. Combining with null gives the new handler, and removing
            // a handler that is not there leaves the list as it was.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                twainMessageHandler = (TwainMessageEventHandler)System.Delegate.Combine(twainMessageHandler, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                twainMessageHandler = (TwainMessageEventHandler)System.Delegate.Remove(twainMessageHandler, value);
            }
        }

        /// <summary>
        /// Wired to Load in the designer, so the caption is set before the control is first shown.
        /// </summary>
        protected virtual void OnLoad(object sender, System.EventArgs e)
        {
            {
                setTitle();
            }
        }
        /// <summary>
        /// If title_name is null or empty in nameSection, the MainWindow entry is used instead.
        /// When the control is not hosted in a form, nothing changes.
        /// </summary>
        protected void setTitle()
        {
            string Title = GetName("title_name");
            if (String.IsNullOrEmpty(Title))
            {
                Title = GetName(NameSections.MainWindow, "title_name");
            }

            if (ParentForm != null)
            {
                ParentForm.Text = Title;
            }
        }

        /// <summary>
        /// When ExecType is 0, the parent must be a MainMenu, or the cast throws. Otherwise
        /// tw_message is read inside a try, so a value that is not a number is swallowed and the
        /// form still closes.
        /// </summary>
        protected virtual void ObjectionButton6_Click(object sender, EventArgs e)
        {
            if (CabinetData.Instance().ExecType == EXECTYPE.EXECTYPE_STANDALONE)
            {
                ((MainMenu)ParentForm).NextDialogID = MainMenu.DialogID.NTD00;
            }
            else
            {
                try
                {
                    Convert.ToInt32(NtdConfig.GetSetting(NtdSections.TimeOut, "tw_message"));
                }
                catch
                {
                    //内部エラーのためなにもできず処理終了。
                }
                ParentForm.Close();
            }

        }

        public string GetSetting(SetSections section, string key)
        {
            return NetworkTWAINDriver.Classes.Cfg.SetConfig.GetSetting(section, key);
        }

        public string GetSettingForString(string section, string key)
        {
            return NetworkTWAINDriver.Classes.Cfg.SetConfig.GetSettingForString(section, key);
        }

        /// <summary>
        /// Uses setSection as the section.
        /// </summary>
        public string GetSetting(string key)
        {
            return GetSetting(setSection, key);
        }

        public bool SetValue(string key, string value)
        {
            return NetworkTWAINDriver.Classes.Cfg.SetConfig.Set(setSection, key, value);
        }

        public string GetName(NameSections section, string key)
        {
            return NetworkTWAINDriver.Classes.Cfg.NameConfig.GetSetting(section, key);
        }
        /// <summary>
        /// Uses nameSection as the section.
        /// </summary>
        public string GetName(string key)
        {
            return GetName(nameSection, key);
        }

        public string GetCommonName(string key)
        {
            return GetName(NameSections.MainWindow, key);
        }

        public string GetNsuSetting(NtdSections section, string key)
        {
            return NetworkTWAINDriver.Classes.Cfg.NtdConfig.GetSetting(section, key);
        }

        /// <summary>
        /// Uses nsuSection as the section.
        /// </summary>
        public string GetNsuSetting(string key)
        {
            return GetNsuSetting(nsuSection, key);
        }

        //返却値：なし
        //引数  ：Dsの設定通知
        //処理  ：派生の画面にデータマネージャのポインタを渡し、画面から、DSの設定を実施するための関数
        public virtual void Twaindsmessage(int MessageType, object param)
        {

        }

        /// <summary>
        /// Packs the id and parameters into event args and calls every subscriber. The sender is a
        /// new object, so handlers cannot identify this control from it.
        /// </summary>
        public void TWAINGetTWAINMessage(TWAINMessage.TWAIN_WM_MESSAGE MessageId, object[] Param)
        {
            TwainMessageEventArgs args = new TwainMessageEventArgs();
            args.MessageType = (int)MessageId;
            args.Param = Param;
            if (twainMessageHandler != null)
            {
                {
                    twainMessageHandler(new object(), args);
                }
            }
        }


        //返却値：Dictionary
        //引数  ：なし
        //処理  ：派生の画面でコントロールごとのヘルプのDictionaryを作成する
        protected virtual Dictionary<Control, string> CreateHelpList()
        {
            return null;
        }
        /// <summary>
        /// Builds a new dictionary on every read. The base returns null, so callers must handle
        /// null.
        /// </summary>
        public Dictionary<Control, string> HelpList
        {
            get
            {
                return CreateHelpList();
            }
        }

        /// <summary>
        /// Needs DataSource to be a DataTable. The key is sort_boxlist for NTD02, sort_documentlist
        /// for NTD03 and sort_devicelist for every other id. The saved value is DefaultView.Sort,
        /// for example "Name DESC".
        /// </summary>
        protected virtual void dataGridView1_Sorted(System.Object sender, System.EventArgs e)
        {
            DataTable dt = (DataTable)this.dataGridView1.DataSource;

            MainMenu.DialogID pageid = GetDialogID();
            string key = "sort_devicelist";
            if (pageid == MainMenu.DialogID.NTD02)
            {
                key = "sort_boxlist";
            }
            else if (pageid == MainMenu.DialogID.NTD03)
            {
                key = "sort_documentlist";
            }

            //同じレコードを選択する
            if (dr != null)
            {
                // Compares the saved copy with every row, column by column. The loop does not stop
                // at a match, so with duplicate rows the last match stays selected. Example: a
                // saved row at index 0 that moves to index 4 after a descending sort ends up
                // selected at index 4.
                foreach (DataGridViewRow dgvr in dataGridView1.Rows)
                {
                    DataRowView drv = dgvr.DataBoundItem as DataRowView;
                    bool flag = true;

                    foreach (DataColumn dc in drv.Row.Table.Columns)
                    {
                        // Object Equals compares boxed values by value, and DBNull equals DBNull,
                        // so empty cells still match.
                        if (!dr[dc].Equals(drv.Row[dc]))
                        {
                            flag = false;
                            break;
                        }
                    }

                    if (flag)
                    {
                        int index = dataGridView1.Rows.IndexOf(dgvr);
                        dataGridView1.ClearSelection();
                        dataGridView1.Rows[index].Selected = true;
                        dataGridView1.Rows[index].Cells[0].Selected = true;
                        // Setting CurrentCell raises CurrentCellChanged, which copies the row into
                        // dr again.
                        dataGridView1.CurrentCell = dataGridView1.Rows[index].Cells[0];
                    }

                }
            }



            //ソート順を保存する
            NetworkTWAINDriver.Classes.Cfg.SetConfig.Save(SetSections.Environment, key, dt.DefaultView.Sort);
        }

        private void dataGridView1_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {

        }


        /// <summary>
        /// The base does nothing; it is called once, from the first Paint.
        /// </summary>
        public virtual void ShowSearchDlg()
        {

        }

        //F1ヘルプ対応
        private void ObjectionButton7_Click(object sender, EventArgs e)
        {
            // Builds the path from the driver root plus the help_file setting. Exceptions are
            // caught so a help failure does not crash the dialog, and NTD00 opens no topic.
            string helpFileName = NtdConfig.GetNtdRoot() + '\\' + NtdConfig.GetSetting(NtdSections.Initialization, "help_file");
            try
            {
                if (PageDialogID == MainMenu.DialogID.NTD01)//デバイス
                {
                    Help.ShowHelp(this, helpFileName, HelpNavigator.Topic, "Device.htm");
                }
                else if (PageDialogID == MainMenu.DialogID.NTD02)//Box
                {
                    Help.ShowHelp(this, helpFileName, HelpNavigator.Topic, "BOX.htm");
                }
                else if (PageDialogID == MainMenu.DialogID.NTD03)//Document
                {
                    Help.ShowHelp(this, helpFileName, HelpNavigator.Topic, "Document.htm");
                }
            }
            catch (Exception)
            {
            }

        }

        protected virtual void dataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            
        }

        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {

        }

        private void dataGridView1_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
        }

        private void dataGridView1_ColumnStateChanged(object sender, DataGridViewColumnStateChangedEventArgs e)
        {
        }

        /// <summary>
        /// Copies the first selected row into a new row with the same schema, so the copy survives
        /// sorting and rebinding.
        /// </summary>
        private void dataGridView1_CurrentCellChanged(object sender, EventArgs e)
        {

            // Under Mono a row that a filter has just hidden can stay selected with no bound item.
            if (dataGridView1.SelectedRows.Count > 0 && dataGridView1.SelectedRows[0].DataBoundItem != null)
            {
                DataRowView drv = dataGridView1.SelectedRows[0].DataBoundItem as DataRowView;
                dr = drv.Row.Table.NewRow();
                foreach (DataColumn dc in drv.Row.Table.Columns)
                {
                    dr[dc] = drv.Row[dc];
                }
            }
        }

        /// <summary>
        /// DefaultView.Count takes any row filter into account, so button5 is disabled when the
        /// filter hides every row.
        /// </summary>
        protected virtual void dataGridView1_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            DataTable searchResultTable = (DataTable)dataGridView1.DataSource;
            if (searchResultTable.DefaultView.Count == 0)
            {
                ObjectionButton5.Enabled = false;
            }
            else
            {
                ObjectionButton5.Enabled = true;
            }
        }

        protected virtual void dataGridView1_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// The isFirst check makes ShowSearchDlg run on the first paint only, not on every repaint.
        /// </summary>
        private void SelectObjectUserControl_Paint(object sender, PaintEventArgs e)
        {
            if (!isFirst)
            {
                isFirst = true;
                ShowSearchDlg();
            }
        }

        /// <summary>
        /// Clicks ObjectionButton1 only on the NTD01 screen. PerformClick does nothing if the
        /// button cannot be selected.
        /// </summary>
        public void testclick()
        {
            if (PageDialogID == MainMenu.DialogID.NTD01)
            {
                ObjectionButton1.PerformClick();
            }
        }
    }

}
