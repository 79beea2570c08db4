/*
 * Drives the box-selection screen. OnLoad restores the device connection into the shared
 * CabinetData singleton and builds a four-column BoxList table bound to the grid.
 * ShowSerchingImageBox fills that table from the box list CabinetData holds after a progress
 * dialog. The OK handler records the chosen box, shows the password dialog where needed and saves
 * the choice through SetConfig. Every screen change goes through the parent MainMenu's
 * NextDialogID, so the control must be hosted in that form. File counts are stored as left-padded
 * text so that sorting and the "hide empty boxes" row filter both work on strings.
 */
#region using定義
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using NetworkTWAINDriver.Classes;
using NetworkTWAINDriverUserInterface.UI.Controll;
using NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService;
using NetworkTWAINDriver.Classes.Codes;
using Cfg = NetworkTWAINDriver.Classes.Cfg;
#endregion
namespace NetworkTWAINDriverUserInterface.UI.Controll
{
    /// <summary>
    /// Boxを選択するためのコントロールです。
    /// </summary>
    public partial class SelectBoxUserControl : SelectObjectUserControl
    {
        #region メンバ変数宣言
        /// <summary>
        /// Last box list taken from CabinetData by ShowSerchingImageBox; every grid row is built
        /// from its results.
        /// </summary>
        private ImageBoxList ImageBoxCollection;

        /// <summary>パスが存在したかどうか</summary>
        private bool PassExist = false;
        #endregion メンバ変数宣言

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SelectBoxUserControl()
        {
            InitializeComponent();
            // With MultiSelect off, at most one row can be selected, so SelectedRows[0] in the OK
            // and ParentChanged handlers is the single chosen box.
            this.dataGridView1.MultiSelect = false;
        }
        #endregion コンストラクタ

        #region コントロール内部変数
        /// <summary>
        /// データグリッド内の「ファイル数」列で表示する文字の長さ
        /// </summary>
        private int MaxFileNumLength = 0;

        #endregion コントロール内部変数

        #region ユーザーコントロール メソッド群

        /// <summary>
        /// ダイアログのID取得
        /// </summary>
        protected override NetworkTWAINDriver.MainMenu.DialogID GetDialogID()
        {
            // NTD02 is this screen's own id; the OK handler also uses it as the value that means
            // "stay on this screen".
            return NetworkTWAINDriver.MainMenu.DialogID.NTD02;
        }

        #region ボタンイベント



        #region ボタン03 Click
        /// <summary>
        /// ボタン03 Click
        /// 未使用
        /// </summary>
        ///
        /// <param name="sender">
        /// ボタンの実体
        /// </param>
        ///
        /// <param name="e">
        /// イベントクラス
        /// </param>
        ///
        /// <returns>
        /// 無し.
        /// </returns>
        private void ObjectionButton3_Click(object sender, EventArgs e)
        {
        }
        #endregion

        #region ボタン04 Click
        /// <summary>
        /// ボタン04 Click
        /// 戻るボタン
        /// </summary>
        ///
        /// <param name="sender">
        /// ボタンの実体
        /// </param>
        ///
        /// <param name="e">
        /// イベントクラス
        /// </param>
        ///
        /// <returns>
        /// 無し.
        /// </returns>
        private void ObjectionButton4_Click(object sender, EventArgs e)
        {
            LogUtil.PutInfoLog("[ImageBoxList]Return Device click");
            // With DefaultSearch cleared, a later ShowSerchingImageBox shows its progress dialog
            // only when ForwordPage is null. The cast below requires ParentForm to be a MainMenu,
            // or an InvalidCastException is thrown.
            this.DefaultSearch = false;
            ((NetworkTWAINDriver.MainMenu)ParentForm).NextDialogID = NetworkTWAINDriver.MainMenu.DialogID.NTD01;
        }
        #endregion

        #region ボタン05 Click
        /// <summary>
        /// ボタン05 Click
        /// セキュリティ入力画面表示前後処理
        /// </summary>
        ///
        /// <param name="sender">
        /// ボタンの実体
        /// </param>
        ///
        /// <param name="e">
        /// イベントクラス
        /// </param>
        ///
        /// <returns>
        /// 無し.
        /// </returns>
        private void ObjectionButton5_Click(object sender, EventArgs e)
        {
            LogUtil.PutInfoLog("[ImageBoxList]OK click");
            // With DefaultSearch set, every later search shows the progress dialog.
            this.DefaultSearch = true;
            // Starting at NTD02 means "stay". The value changes only when the box opens without a
            // password or the password dialog returns OK, and only then are settings saved and
            // NextDialogID set.
            NetworkTWAINDriver.MainMenu.DialogID nextDlgId = NetworkTWAINDriver.MainMenu.DialogID.NTD02;
            // With no row selected nothing happens: the screen stays and NextDialogID keeps its
            // previous value.
            if (this.dataGridView1.SelectedRows != null && this.dataGridView1.SelectedRows.Count > 0)
            {
                //選択したBoxの情報を持っておく
                CabinetData.Instance().SelectBoxid = Convert.ToInt32(this.dataGridView1.SelectedRows[0].Cells["boxid"].Value);
                ImageBox selectBox = null;
                // When GetImageBox returns null, nextDlgId stays NTD02, so the save block below,
                // which uses selectBox, is skipped.
                selectBox = CabinetData.Instance().GetImageBox(CabinetData.Instance().SelectBoxid);
                if (selectBox != null)
                {
                    //PASS属性かつ認証チェックがあるならパスワード入力画面、それ以外はファイル一覧へ
                    if (selectBox.boxattributes != 0 && this.PassExist)
                    {
                        LogUtil.PutInfoLog("[ImageBoxList]View Pass Screen");
                        // The password dialog decides the next screen itself through
                        // InputDialogResult; a cancel leaves nextDlgId at NTD02.
                        NetworkTWAINDriver.InputPasswordDialog frmInput = new NetworkTWAINDriver.InputPasswordDialog(Device, selectBox.boxname);
                        frmInput.ShowDialog(this.ParentForm);
                        if (frmInput.DialogResult == DialogResult.OK)
                        {
                            LogUtil.PutInfoLog("[ImageBoxList]Pass ok");
                            nextDlgId = frmInput.InputDialogResult;
                        }
                        else
                        {                            
                            LogUtil.PutInfoLog("[ImageBoxList]Pass cancel");
                        }
                        // ShowDialog does not dispose the form when it closes, so the form is
                        // released here once its result has been read.
                        frmInput.Dispose();
                        frmInput = null;
                    }
                    else
                    {
                        LogUtil.PutInfoLog("[ImageBoxList]View NoPass Screen");
                        // Boxes with attribute 0, and every box when password checking is off, go
                        // straight to NTD03.
                        nextDlgId = NetworkTWAINDriver.MainMenu.DialogID.NTD03;
                    }
                }

                //ファイル一覧画面の場合は、次の画面へ行くために値を保存しておく
                if (nextDlgId != NetworkTWAINDriver.MainMenu.DialogID.NTD02)
                {
                    //選択した対象のサーバー情報を保存
                    Cfg.SetConfig.Save(SetSections.ConnectInfo, "box_id", selectBox.boxid.ToString());
                    Cfg.SetConfig.Save(SetSections.ConnectInfo, "box_name", selectBox.boxname.ToString());

                    //パスワードの確認
                    if (selectBox.boxattributes != 0 && this.PassExist)
                    {
                        // box_pass uses the same test that chose the password dialog above, so "1"
                        // means the box was opened through it.
                        Cfg.SetConfig.Save(SetSections.ConnectInfo, "box_pass", "1");
                    }
                    else
                    {
                        Cfg.SetConfig.Save(SetSections.ConnectInfo, "box_pass", "0");
                    }

                    //今後ダイアログを表示しないチェックボックスの値
                    if (this.ObjectionCheckBox1.Checked)
                    {
                        // Only the checked state is written here. Unchecking writes 0 in
                        // ObjectionCheckBox1_CheckedChanged, and ParentChanged and Cancel also
                        // reset the value to 0.
                        Cfg.SetConfig.Save(SetSections.Environment, "skip_boxlist", "1");
                    }
                    //ドキュメント数
                    Cfg.SetConfig.Save(SetSections.ConnectInfo, "box_docnum", selectBox.docNum.ToString());

                    //次動作遷移先保持
                    ((NetworkTWAINDriver.MainMenu)ParentForm).NextDialogID = nextDlgId;
                }
            }
        }
        #endregion
        #endregion

        #region ユーザーコントロール ショーン時イベント
        /// <summary>
        /// データタテーブルにレイアウトを記述する
        /// </summary>
        ///
        /// <param name="sender">
        /// コントロールの実体
        /// </param>
        ///
        /// <param name="e">
        /// イベントクラス
        /// </param>
        ///
        /// <returns>
        /// 無し.
        /// </returns>
        protected override void OnLoad(object sender, EventArgs e)
        {
            LogUtil.PutInfoLog("[ImageBoxList]BOX LIST LOAD");
            base.OnLoad(sender, e);
            //接続先デバイスの情報が無い場合は設定から読み込む
            if (Device.Equals("") || CabinetData.Instance().ServerHostName.Equals(""))
            {
                // When the display text or the host name is empty, the whole connection is rebuilt
                // from the ConnectInfo settings.
                string devicename = Cfg.SetConfig.GetSetting(SetSections.ConnectInfo, "device_name");
                string deviceaddress = Cfg.SetConfig.GetSetting(SetSections.ConnectInfo, "device_ipaddress");
                string deviceport = Cfg.SetConfig.GetSetting(SetSections.ConnectInfo, "device_port");
                string deviceprotcol = Cfg.SetConfig.GetSetting(SetSections.ConnectInfo, "device_protcol");
                string devicelocate = Cfg.SetConfig.GetSetting(SetSections.ConnectInfo, "device_locate");

                Device = devicename + " (" + deviceaddress + ")";
                CabinetData.Instance().ServerHostName = devicename;
                CabinetData.Instance().ServerIpAddress = deviceaddress;
                // Convert.ToInt32 throws FormatException if the stored port is not a number.
                CabinetData.Instance().ServerPortNo = Convert.ToInt32(deviceport);
                // SSL is on only for the protocol value "1"; any other value, including an empty
                // one, sets ServerSSL to false.
                if (deviceprotcol.Equals("1"))
                { 
                    CabinetData.Instance().ServerSSL = true;
                }
                else
                {
                    CabinetData.Instance().ServerSSL = false;
                }
                CabinetData.Instance().ServerLocation = devicelocate;
            }

            string exist_password = Cfg.NtdConfig.GetSetting(NetworkTWAINDriver.Classes.Codes.NtdSections.Initialization, "exist_password");
            // Password support is on only when exist_password is exactly "1". It controls both the
            // password column here and the password dialog on OK.
            if (!string.IsNullOrEmpty(exist_password) && exist_password.Equals("1"))
            {
                this.PassExist = true;
            }

            this.ObjectionLabel1.Text = GetName(NameSections.BoxList, "box_information");
            this.ObjectionLabel2.Text = GetName(NameSections.BoxList, "device_lable") + Device;
            this.ObjectionLabel3.Text = GetName(NameSections.BoxList, "setting_button");
            this.ObjectionColumn.Text = GetName(NameSections.BoxList, "groupbox_lable");
            this.ObjectionButton5.Text = GetName(NameSections.BoxList, "ok_button");
            this.ObjectionButton2.Text = GetName(NameSections.BoxList, "update_button");
            this.ObjectionCheckBox1.Text = GetName(NameSections.BoxList, "screen_omission");
            this.ObjectionCheckBox2.Text = GetName(NameSections.BoxList, "vew_nofilebox");
            this.ObjectionButton4.Text = GetName(NameSections.BoxList, "return_button");
            this.ObjectionButton6.Text = GetName(NameSections.BoxList, "cancel_button");
            this.ObjectionButton7.Text = GetName(NameSections.BoxList, "help_button");
            // Other methods address these columns by index, so the order matters: 0 name, 1 file
            // count, 2 password label, 3 boxid.
            DataTable dt = this.dataSet1.Tables.Add("BoxList");
            dt.Columns.Add(GetName(NameSections.BoxList, "list_column_name"), System.Type.GetType("System.String"));
            // File count is a String column. Counts are left-padded to a common width so that text
            // order matches numeric order; with width 3, "  5" sorts before " 12" because a space
            // precedes digits.
            dt.Columns.Add(GetName(NameSections.BoxList, "list_column_filenum"), System.Type.GetType("System.String"));
            dt.Columns.Add(GetName(NameSections.BoxList, "list_column_pass"), System.Type.GetType("System.String"));
            // boxid is the only Int32 column and is hidden; the OK handler reads it by name from
            // the selected row.
            dt.Columns.Add("boxid", System.Type.GetType("System.Int32"));

            //設定からソート設定を読み込み
            string sort = "";
            string sortColumnName = "";
            if (!string.IsNullOrEmpty(Cfg.SetConfig.GetSetting(SetSections.Environment, "sort_boxlist")))
            {
                // sort_boxlist holds a DataView sort expression whose column name is in brackets,
                // such as "[name] ASC".
                sort = Cfg.SetConfig.GetSetting(SetSections.Environment, "sort_boxlist");
                //iniファイルに保存された内容をカラム名と並び順に分割
                int i = sort.IndexOf('[');
                int j = sort.IndexOf(']');
                // Both brackets must be found; otherwise sortColumnName stays empty and the check
                // below discards the saved sort.
                if (i >= 0 && j > 0)
                {
                    sortColumnName = sort.Substring(i + 1, j - 1);
                }

                //iniファイルに保存されたカラム名がテーブルにあるか調べて無ければもう一度情報を
                //取ってくるように空の文字列を代入してエラーになるのを防ぐ
                if (!dt.Columns.Contains(sortColumnName))
                {
                    // Clearing both values makes the code below fall back to the default sort, by
                    // name ascending.
                    sort = "";
                    sortColumnName = "";
                }
            }
            //情報がIniファイルから取り出せた場合はその並び順に、無ければBOX名で昇順に
            if (!string.IsNullOrEmpty(sort))
            {
                dt.DefaultView.Sort = sort;
            }
            else
            {
                dt.DefaultView.Sort = "[" + GetName(NameSections.BoxList, "list_column_name") + "] ASC";
            }
            this.dataGridView1.DataSource = dt;
            // The boxid grid column exists only after binding, because the grid generates its
            // columns from the table when DataSource is set.
            this.dataGridView1.Columns["boxid"].Visible = false;

            if (!this.PassExist)
            {
                LogUtil.PutInfoLog("BOX List Screen：not pass");
                // The password column is looked up by its localized header, which is the same text
                // used as the DataTable column name.
                this.dataGridView1.Columns[GetName(NameSections.BoxList, "list_column_pass")].Visible = false;
            }

            //「今後ダイアログを表示しない」チェックボックス
            string skipDevice = "";
            if (!string.IsNullOrEmpty(Cfg.SetConfig.GetSetting(SetSections.Environment, "skip_devicelist")))
            {
                skipDevice = Cfg.SetConfig.GetSetting(SetSections.Environment, "skip_devicelist");
            }
            if (!skipDevice.Equals("1"))
            {
                // The box-list skip option is offered only when the device-list skip setting is
                // already "1"; otherwise the checkbox is disabled.
                this.ObjectionCheckBox1.Enabled = false;
            }

            string viewNoFileBox = "";
            if (!string.IsNullOrEmpty(Cfg.SetConfig.GetSetting(SetSections.Environment, "nofilebox_enable")))
            {
                viewNoFileBox = Cfg.SetConfig.GetSetting(SetSections.Environment, "nofilebox_enable");
            }
            // Changing Checked here raises ObjectionCheckBox2_CheckedChanged, which clears the row
            // filter and writes nofilebox_enable back as 1.
            if (viewNoFileBox.Equals("1"))
            {
                //BOX一覧「ファイル数0のBOXの表示」チェックボックス
                this.ObjectionCheckBox2.Checked = true;
            }

            if (!this.PassExist)
            {
                // Without the password column, the name gets two thirds and the count one third of
                // the width less 5. For example, width 305 gives 200 and 100; the division runs
                // before the multiply, so any remainder is dropped.
                this.dataGridView1.Columns[0].Width = (this.dataGridView1.Width - 5) / 3 * 2;
                this.dataGridView1.Columns[1].Width = (this.dataGridView1.Width - 5) / 3;
            }
            else
            {
                // With the password column the split is a half, a quarter and a quarter; width 305
                // gives 150, 75 and 75.
                this.dataGridView1.Columns[0].Width = (this.dataGridView1.Width - 5) / 2;
                this.dataGridView1.Columns[1].Width = (this.dataGridView1.Width - 5) / 4;
                this.dataGridView1.Columns[2].Width = (this.dataGridView1.Width - 5) / 4;
            }
        }
        #endregion ユーザーコントロール ショーン時イベント

        #region テストデータ挿入
        /// <summary>
        /// 挿入data
        /// </summary>
        private void InsertTestText()
        {
            //初期化
            if (this.dataGridView1.Rows.Count > 0)
            {
                this.dataGridView1.Rows.Clear();
            }

            //第1列
            System.Data.DataRow row01 = ((DataTable)this.dataGridView1.DataSource).NewRow();
            // The sample rows set only name, count and password text, so boxid stays DBNull.
            row01[0] = "イメージBox1";
            row01[1] = "1";
            row01[2] = "あり";
            ((DataTable)this.dataGridView1.DataSource).Rows.Add(row01);

            //第2列
            System.Data.DataRow row02 = ((DataTable)this.dataGridView1.DataSource).NewRow();
            row02[0] = "イメージBox2";
            row02[1] = "3";
            row02[2] = "なし";
            ((DataTable)this.dataGridView1.DataSource).Rows.Add(row02);

            //第3列
            System.Data.DataRow row03 = ((DataTable)this.dataGridView1.DataSource).NewRow();
            row03[0] = "イメージBox3";
            row03[1] = "0";
            row03[2] = "なし";
            ((DataTable)this.dataGridView1.DataSource).Rows.Add(row03);
        }

        #endregion

        #region 一覧再取得
        /*******************************************************************************
        * 一覧再取得処理
        * <<引数>>
        *     sender      :   更新ボタンチェックイベント実体
        *     e           :   更新ボタンチェックイベントクラス
        * <<戻り値>>
        *               :    無し
        ******************************************************************************/
        private void ObjectionButton2_Click(object sender, EventArgs e)
        {
            LogUtil.PutInfoLog("[ImageBoxList]Update click");
            // Rerunning the search empties the table first and reapplies the zero-file filter with
            // the new pad width.
            ShowSerchingImageBox();
        }
        #endregion 一覧再取得

        #region ファイル数0のBOXを表示
        /// <summary>
        /// ファイル数0のBOXを表示
        /// </summary>
        ///
        /// <param name="sender">
        /// コントロールの実体
        /// </param>
        ///
        /// <param name="e">
        /// イベントクラス
        /// </param>
        ///
        /// <returns>
        /// 無し.
        /// </returns>
        private void ObjectionCheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            LogUtil.PutInfoLog("[ImageBoxList]BOX LIST num = 0");
            //チェックボックスの値保持用変数
            bool chkbox = false;
            //テーブル出力情報取得
            DataTable dt = (DataTable)this.dataGridView1.DataSource;

            // When the box is unchecked, rows whose count equals zero padded to MaxFileNumLength
            // are hidden. Width 3 gives the filter [count] <> '  0'; password boxes show "--", so
            // they stay visible.
            if (!this.ObjectionCheckBox2.Checked)
            {
                //チェックボックスOFFならファイル数0以外を表示する
                string zero = Convert.ToString(0).PadLeft(this.MaxFileNumLength);
                // The padded zero must match the stored text exactly, so MaxFileNumLength must be
                // the width used when the rows were built.
                dt.DefaultView.RowFilter = "[" + dt.Columns[1].ColumnName + "] <> '" + zero + "'";
            }
            else
            {
                //チェックボックスONならファイル数0も表示する
                chkbox = true;
                dt.DefaultView.RowFilter = "";
            }

            // Convert.ToInt32 turns the bool into 1 or 0, which is stored as nofilebox_enable and
            // read back in OnLoad.
            NetworkTWAINDriver.Classes.Cfg.SetConfig.Save(NetworkTWAINDriver.Classes.Codes.SetSections.Environment, "nofilebox_enable", Convert.ToInt32(chkbox).ToString());
        }
        #endregion ファイル数0のBOXを表示

        /// <summary>ヘルプ情報作成</summary>
        /// <returns>ヘルプ情報</returns>
        protected override Dictionary<Control, string> CreateHelpList()
        {
            //ヘルプ情報作成
            Dictionary<Control, string> helpList = new Dictionary<Control, string>();
            // Each control maps to its localized tooltip text; Dictionary.Add throws on a
            // duplicate key, so each control may appear only once.
            helpList.Add(this.ObjectionButton5, GetName(NameSections.BoxList, "ok_btn_tip"));
            helpList.Add(this.ObjectionButton2, GetName(NameSections.BoxList, "update_btn_tip"));
            helpList.Add(this.ObjectionButton4, GetName(NameSections.BoxList, "return_btn_tip"));
            helpList.Add(this.ObjectionButton6, GetName(NameSections.BoxList, "cancel_btn_tip"));
            helpList.Add(this.dataGridView1, GetName(NameSections.BoxList, "list_tip"));
            helpList.Add(this.ObjectionCheckBox1, GetName(NameSections.BoxList, "screen_omission_tip"));
            helpList.Add(this.ObjectionCheckBox2, GetName(NameSections.BoxList, "vew_nofilebox_tip"));

            return helpList;
        }

        #region イメージBox一覧画面表示
        /*******************************************************************************
        * イメージBox一覧検索進捗表示
        * <<引数>>
        *     無し
        * <<戻り値>>
        *              :無し
        ******************************************************************************/
        private void ShowSerchingImageBox()
        {
            LogUtil.PutInfoLog("[ImageBoxList]Seach Box");
            string passExist = NetworkTWAINDriver.Classes.Cfg.NameConfig.GetSetting(NetworkTWAINDriver.Classes.Codes.NameSections.BoxList, "list_passexist");
            string passNothing = NetworkTWAINDriver.Classes.Cfg.NameConfig.GetSetting(NetworkTWAINDriver.Classes.Codes.NameSections.BoxList, "list__passnothing");
            // An undefined label becomes an empty string, so the password column shows blank text
            // for that case.
            if (string.IsNullOrEmpty(passExist))
            {
                passExist = "";
            }
            if (string.IsNullOrEmpty(passNothing))
            {
                passNothing = "";
            }
            // Existing rows are removed before refilling, so repeated searches do not duplicate
            // boxes; the table's rows are counted, as the zero-file filter may hide them all.
            if (((DataTable)this.dataGridView1.DataSource).Rows.Count > 0)
            {
                try
                {
                    ((DataTable)this.dataGridView1.DataSource).Rows.Clear();
                }
                catch (Exception)
                {
                }
            }

            NetworkTWAINDriver.SearchingBoxDialog workingDlg = null;
            // The loop ends when a list is shown, when the search is cancelled, or when the error
            // popup returns anything other than Retry.
            while (true)
            {
                // A fresh dialog is made on each pass. It is disposed at the end of the pass, or
                // after the loop when a break skips that step.
                workingDlg = new NetworkTWAINDriver.SearchingBoxDialog();
                // Otherwise no dialog is shown, and its WorkingDlgResult is read as it was when
                // the dialog was created.
                if (this.DefaultSearch)
                {
                    workingDlg.ShowDialog(this.ParentForm);
                }
                else if (this.ForwordPage == null)
                {
                    workingDlg.ShowDialog(this.ParentForm);
                }

                // The list is read from the CabinetData singleton after the dialog closes; a null
                // list is treated as a failure below.
                ImageBoxCollection = NetworkTWAINDriver.Classes.CabinetData.Instance().ImageBoxListCabinet;
                if (ImageBoxCollection != null)
                {
                    if (workingDlg.WorkingDlgResult == NetworkTWAINDriver.WORKINGDIALOG_RESULT.RESULT_NOERROR)
                    {
                        LogUtil.PutInfoLog("BOX List Screen：finish serach box OK");
                        // The dialog supplies the pad width for file counts. The same width is
                        // later used for the zero filter and for count updates in ParentChanged.
                        MaxFileNumLength = workingDlg.MaxFileNumLength;
                        foreach (ImageBox imageBox in ImageBoxCollection.results)
                        {
                            //データグリッドビューに表示する列情報（boxName、fileNum、pass、boxID）を作ってrowに格納する
                            DataRow row = ((DataTable)this.dataGridView1.DataSource).NewRow();
                            row[0] = imageBox.boxname;
                            // With width 2, docNum 7 becomes " 7".
                            row[1] = imageBox.docNum.ToString().PadLeft(MaxFileNumLength);
                            // Attribute 1 marks a password box: its count is replaced by "--" and
                            // the pass label is shown. Every other value gets the no-password
                            // label and keeps its padded count.
                            if (imageBox.boxattributes == 1)
                            {
                                row[1] = "--";
                                row[2] = passExist;
                            }
                            else
                            {
                                row[2] = passNothing;
                            }
                            // boxid goes into the hidden column 3, which the OK and ParentChanged
                            // handlers use to find the box.
                            row[3] = imageBox.boxid;

                            ((DataTable)this.dataGridView1.DataSource).Rows.Add(row);
                        }

                        //BOX一覧「ファイル数0のBOXの表示」チェックボックス
                        if (!this.ObjectionCheckBox2.Checked)
                        {
                            //テーブル出力情報取得
                            DataTable dt = (DataTable)this.dataGridView1.DataSource;

                            //チェックボックスOFFならファイル数0以外を表示する
                            string zero = Convert.ToString(0).PadLeft(this.MaxFileNumLength);
                            // The filter is rebuilt here because the padded zero depends on the
                            // width just taken from the dialog.
                            dt.DefaultView.RowFilter = "[" + dt.Columns[1].ColumnName + "] <> '" + zero + "'";
                        }
                        break;
                    }

                    if (workingDlg.WorkingDlgResult == NetworkTWAINDriver.WORKINGDIALOG_RESULT.RESULT_CANCEL)
                    {
                        //キャンセルの場合
                        LogUtil.PutInfoLog("[ImageBoxList]Seach Box Cancel");
                        break;
                    }
                }

                // Reached when the list is null or the search reported an error. A non-null list
                // with any other result skips this block, and the loop searches again.
                if (ImageBoxCollection == null ||
                    workingDlg.WorkingDlgResult == NetworkTWAINDriver.WORKINGDIALOG_RESULT.RESULT_ERROR)
                {
                    // Cancel is checked again here because a null list can arrive together with a
                    // cancel result.
                    if (workingDlg.WorkingDlgResult == NetworkTWAINDriver.WORKINGDIALOG_RESULT.RESULT_CANCEL)
                    {
                        //キャンセルの場合
                        LogUtil.PutInfoLog("[ImageBoxList]Seach Box Cancel");
                        break;
                    }
                    LogUtil.PutInfoLog("[ImageBoxList]Seach Box error");
                    //ボックス一覧の取得に失敗しましたのポップダイアログを挿入する
                    NetworkTWAINDriver.NotificationPopDlg frmNotification = new NetworkTWAINDriver.NotificationPopDlg();
                    bool retry = false;
                    frmNotification.ShowDialog(this.ParentForm);
                    if (frmNotification.NotifiDialogResult == NetworkTWAINDriver.Classes.Codes.NotifiDialogResult.Retry)
                    {
                        LogUtil.PutInfoLog("[ImageBoxList]ErrDlg Retry");
                        // Refresh repaints the control before the next search pass.
                        this.Refresh();
                        retry = true;
                    }
                    else if (frmNotification.NotifiDialogResult == NetworkTWAINDriver.Classes.Codes.NotifiDialogResult.Return)
                    {
                        // PerformClick raises the back button's Click, so ObjectionButton4_Click
                        // sets NextDialogID to NTD01; the loop then ends.
                        LogUtil.PutInfoLog("[ImageBoxList]ErrDlg Return Device");
                        //戻るボタンをクリックしたのと同じ処理を行うを行う
                        ObjectionButton4.PerformClick();
                    }
                    else
                    {
                        // Any other choice ends the search and leaves the table as it was cleared
                        // above.
                        LogUtil.PutInfoLog("[ImageBoxList]ErrDlg Cancel");
                    }
                    if (frmNotification != null)
                    {
                        frmNotification.Dispose();
                        frmNotification = null;
                    }
                    if (!retry)
                    {
                        break;
                    }
                }
                workingDlg.Dispose();
                workingDlg = null;
            }

            // A break skips the per-pass Dispose, so the last dialog is released here.
            if (workingDlg != null)
            {
                workingDlg.Dispose();
                workingDlg = null;
            }
        }
        #endregion イメージBox一覧画面表示

        #region 次回同ダイアログをスキップするように設定
        /*******************************************************************************AN087
        * 次回同ダイアログをスキップするように設定
        * <<引数>>
        *     sender  :設定チェックボックス実体
        *     e       :設定チェックボックスイベント
        * <<戻り値>>
        *         :無し
        ******************************************************************************/
        private void ObjectionCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Only unchecking writes at once. The checked state is saved by the OK handler, so it
            // takes effect only when a box is confirmed.
            if (this.ObjectionCheckBox1.Checked == false)
            {
                //チェックを外すとスキップしない
                Cfg.SetConfig.Save(SetSections.Environment, "skip_boxlist", "0");
            }
        }
        #endregion 次回同ダイアログをスキップするように設定

        #region dataGridView1_DataBindingComplete
        /// <summary>
        /// dataGridView1_DataBindingComplete
        /// </summary>
        ///
        /// <param name="sender">
        /// dataGridView1の実体
        /// </param>
        ///
        /// <param name="e">
        /// イベントクラス
        /// </param>
        ///
        /// <returns>
        /// 無し.
        /// </returns>
        protected override void dataGridView1_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            base.dataGridView1_DataBindingComplete(sender, e);
        }
        #endregion

        #region 親がNullでなくなったら
        /// <summary>
        /// 親がNullでなくなったらそのタイミングでBOXリストの表示を更新する
        /// </summary>
        ///
        /// <param name="sender">
        /// ボックス選択ユーザーコントロールの実体
        /// </param>
        ///
        /// <param name="e">
        /// イベントクラス
        /// </param>
        ///
        /// <returns>
        /// 無し.
        /// </returns>
        private void SelectBoxUserControl_ParentChanged(object sender, EventArgs e)
        {
            // Runs each time the control gets a parent again. It refreshes the chosen box's count
            // from CabinetData, reapplies the filter and resets the skip option.
            if (this.Parent != null)
            {
                // DataSource stays null until OnLoad binds the table, so nothing is refreshed
                // before that.
                if (this.dataGridView1.DataSource != null)
                {
                    DataTable dt = (DataTable)this.dataGridView1.DataSource;
                    // A SelectBoxid of -1 means no box has been chosen; a selected row is also
                    // required, and the box must still be in the (possibly reloaded) list.
                    ImageBox imgBox = CabinetData.Instance().GetImageBox(CabinetData.Instance().SelectBoxid);
                    if (CabinetData.Instance().SelectBoxid != -1 && this.dataGridView1.SelectedRows.Count > 0 && imgBox != null)
                    {
                        //選択中のBOXのファイル数を最新の情報で更新する
                        // A non-password box gets the latest docNum, padded to the current width.
                        // A password box (attribute 1) keeps "--" on the selected row.
                        if (imgBox.boxattributes != 1)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                // Rows are matched by the boxid in column 3, not by which row is
                                // selected.
                                if (dr[3].Equals(imgBox.boxid))
                                {
                                    dr[1] = imgBox.docNum.ToString().PadLeft(this.MaxFileNumLength);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            this.dataGridView1.SelectedRows[0].Cells[1].Value = "--";
                        }
                    }

                    //BOX一覧「ファイル数0のBOXの表示」チェックボックス
                    if (!this.ObjectionCheckBox2.Checked)
                    {
                        //チェックボックスOFFならファイル数0以外を表示する
                        string zero = Convert.ToString(0).PadLeft(this.MaxFileNumLength);
                        // The filter is rebuilt so that a count that changed to or from zero is
                        // shown or hidden.
                        dt.DefaultView.RowFilter = "[" + dt.Columns[1].ColumnName + "] <> '" + zero + "'";
                    }
                    else
                    {
                        //チェックボックスONならファイル数0も表示する
                        dt.DefaultView.RowFilter = "";
                    }
                }
                //今後ダイアログを表示しないチェックボックスの初期化
                this.ObjectionCheckBox1.Checked = false;
                // Setting Checked to false raises ObjectionCheckBox1_CheckedChanged only if the
                // box was checked; this save makes skip_boxlist 0 in both cases.
                NetworkTWAINDriver.Classes.Cfg.SetConfig.Save(NetworkTWAINDriver.Classes.Codes.SetSections.Environment, "skip_boxlist", "0");
            }
        }
        #endregion 親がNullでなくなったら

        #region キャンセルボタン押下
        /// <summary>
        /// キャンセルボタン押下挙動を決める関数、オーバーライド
        /// </summary>
        ///
        /// <param name="sender">
        /// キャンセルボタン実体
        /// </param>
        ///
        /// <param name="e">
        /// イベントクラス
        /// </param>
        ///
        /// <returns>
        /// 無し.
        /// </returns>
        protected override void ObjectionButton6_Click(object sender, EventArgs e)
        {
            // Cancel clears skip_boxlist before the base class handles the cancel.
            NetworkTWAINDriver.Classes.Cfg.SetConfig.Save(NetworkTWAINDriver.Classes.Codes.SetSections.Environment, "skip_boxlist", "0");
            base.ObjectionButton6_Click(sender, e);
        }
        #endregion

        #region IFileSearchInterface メソッド

        #region 検索ダイアログ呼出
        /// <summary>
        /// 検索ダイアログ
        /// </summary>
        ///
        /// <param name="無し">
        /// 無し.
        /// </param>
        ///
        /// <returns>
        /// 無し
        /// </returns>
        public override void ShowSearchDlg()
        {
            //Boxリスト一覧表示取得
            ShowSerchingImageBox();

            // The first row in sort and filter order is selected, so OK works without a click;
            // when the list is empty, no row is selected.
            if (this.dataGridView1.RowCount > 0)
            {
                //1行でも存在する場合は、0行目の0セルを選択状態にする
                this.dataGridView1.ClearSelection();
                this.dataGridView1.Rows[0].Selected = true;
                this.dataGridView1.Rows[0].Cells[0].Selected = true;
            }
        }
        #endregion 検索ダイアログ呼出

        #endregion IFileSearchInterface メソッド
        #endregion ユーザーコントロール メソッド群
    }
}
