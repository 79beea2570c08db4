/*
 * The device-selection screen (NTD01). It searches the network for devices through
 * DeviceInfo.SearchDevice and lists their names, addresses and locations. OK saves the chosen
 * device to the ConnectInfo settings, makes it the device CabinetData connects to and opens the box
 * list; the "skip next time" option (skip_devicelist) opens the box list directly at the next start.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using NetworkTWAINDriver;
using NetworkTWAINDriver.Classes;
using NetworkTWAINDriver.Classes.Cfg;
using NetworkTWAINDriver.Classes.Codes;
using MainMenu = NetworkTWAINDriver.MainMenu;

namespace NetworkTWAINDriverUserInterface.UI.Controll
{
    /// <summary>
    /// Uses the layout shared with the other list screens: it hides the controls it has no use for
    /// and wires the update button (ObjectionButton2) and OK (ObjectionButton5).
    /// </summary>
    public class SelectDeviceUserControl : SelectObjectUserControl
    {
        public SelectDeviceUserControl()
        {
            // One device at a time: OK reads only the first selected row.
            dataGridView1.MultiSelect = false;
            ObjectionButton1.Visible = false;
            ObjectionButton3.Visible = false;
            ObjectionButton4.Visible = false;
            ObjectionLabel3.Visible = false;
            ObjectionLabel4.Visible = false;
            ObjectionCheckBox2.Visible = false;
            ObjectionButton2.Click += new EventHandler(ObjectionButton2_Click);
            ObjectionButton5.Click += new EventHandler(ObjectionButton5_Click);
        }

        protected override MainMenu.DialogID GetDialogID()
        {
            return MainMenu.DialogID.NTD01;
        }

        protected override void OnLoad(object sender, EventArgs e)
        {
            LogUtil.PutInfoLog("[DeviceList]DEVICE LIST LOAD");
            base.OnLoad(sender, e);
            ObjectionLabel1.Text = GetName(NameSections.DeviceList, "device_information");
            ObjectionLabel2.Text = GetName(NameSections.DeviceList, "list_information");
            ObjectionColumn.Text = GetName(NameSections.DeviceList, "groupbox_lable");
            ObjectionButton2.Text = GetName(NameSections.DeviceList, "update_button");
            ObjectionButton5.Text = GetName(NameSections.DeviceList, "ok_button");
            ObjectionButton6.Text = GetName(NameSections.DeviceList, "cancel_button");
            ObjectionButton7.Text = GetName(NameSections.DeviceList, "help_button");
            ObjectionCheckBox1.Text = GetName(NameSections.DeviceList, "screen_omission");
            // Shows the saved skip_devicelist, which MainMenu reads when it loads to open past
            // this screen; OK writes the box's state back.
            ObjectionCheckBox1.Checked = "1".Equals(SetConfig.GetSetting(SetSections.Environment, "skip_devicelist"));

            // Columns: 0 name, 1 address, 2 location, 3 (hidden) position in DeviceInfo.List.
            DataTable dt = dataSet1.Tables.Add("DeviceList");
            dt.Columns.Add(GetName(NameSections.DeviceList, "list_column_name"), typeof(string));
            dt.Columns.Add(GetName(NameSections.DeviceList, "list_column_address"), typeof(string));
            dt.Columns.Add(GetName(NameSections.DeviceList, "list_column_location"), typeof(string));
            // The hidden index keeps the row's position in DeviceInfo.List, so a row still maps to
            // its device after the grid is sorted.
            dt.Columns.Add("index", typeof(int));
            // The saved sort ("[column] ASC|DESC") is kept while it names a column of this table.
            string sort = SetConfig.GetSetting(SetSections.Environment, "sort_devicelist");
            // A saved "[Address] DESC", with a column named Address, gives j = 8 and Substring(1,
            // 7) = "Address", so it is kept. A value that is empty, lacks a closing bracket or
            // names another column, for example after the name settings change, falls back to the
            // first column ascending.
            int j = string.IsNullOrEmpty(sort) ? -1 : sort.IndexOf(']');
            if (j < 1 || !sort.StartsWith("[") || !dt.Columns.Contains(sort.Substring(1, j - 1)))
            {
                sort = "[" + dt.Columns[0].ColumnName + "] ASC";
            }
            dt.DefaultView.Sort = sort;
            dataGridView1.DataSource = dt;
            dataGridView1.Columns["index"].Visible = false;
            // The three visible columns share the grid's width less 5 pixels: a width of 500 gives
            // 165 each.
            for (int i = 0; i < 3; i++)
            {
                dataGridView1.Columns[i].Width = (dataGridView1.Width - 5) / 3;
            }
        }

        protected override Dictionary<Control, string> CreateHelpList()
        {
            Dictionary<Control, string> helpList = new Dictionary<Control, string>();
            helpList.Add(ObjectionButton5, GetName(NameSections.DeviceList, "ok_btn_tip"));
            helpList.Add(ObjectionButton2, GetName(NameSections.DeviceList, "update_btn_tip"));
            helpList.Add(ObjectionButton6, GetName(NameSections.DeviceList, "cancel_btn_tip"));
            helpList.Add(dataGridView1, GetName(NameSections.DeviceList, "list_tip"));
            helpList.Add(ObjectionCheckBox1, GetName(NameSections.DeviceList, "screen_omission_tip"));
            return helpList;
        }

        public override void ShowSearchDlg()
        {
            // Without DefaultSearch the list stays empty until the update button is pressed.
            if (DefaultSearch)
            {
                SearchDevice();
            }
        }

        private void ObjectionButton2_Click(object sender, EventArgs e)
        {
            LogUtil.PutInfoLog("[DeviceList]Update click");
            SearchDevice();
        }

        /// <summary>Searches the network and lists the devices found.</summary>
        private void SearchDevice()
        {
            // Rows are cleared before the search, so a failed or cancelled search leaves an empty
            // list and not the old one.
            DataTable dt = (DataTable)dataGridView1.DataSource;
            dt.Rows.Clear();
            using (SearchingDeviceDialog searchingDlg = new SearchingDeviceDialog())
            {
                // Blocks until the worker's completion closes the dialog; the using then disposes
                // it.
                searchingDlg.ShowDialog(ParentForm);
                // A null DeviceInfo.List is treated as a failed search.
                if (searchingDlg.WorkingDlgResult != WORKINGDIALOG_RESULT.RESULT_NOERROR || DeviceInfo.List == null)
                {
                    LogUtil.PutInfoLog("[DeviceList]Search Device: none, result=" + searchingDlg.WorkingDlgResult);
                    return;
                }
            }
            for (int i = 0; i < DeviceInfo.List.Count; i++)
            {
                DeviceInfo device = DeviceInfo.List[i];
                dt.Rows.Add(device.DeviceNm, device.DispAddress, device.Location, i);
            }
            if (dataGridView1.Rows.Count > 0)
            {
                // Selecting the first row of the sorted view lets OK work right after a search
                // without a click.
                dataGridView1.ClearSelection();
                dataGridView1.Rows[0].Selected = true;
            }
        }

        private void ObjectionButton5_Click(object sender, EventArgs e)
        {
            LogUtil.PutInfoLog("[DeviceList]OK click");
            // With no row selected, for example when no device was found, OK does nothing.
            if (dataGridView1.SelectedRows.Count == 0)
            {
                return;
            }
            // The hidden index, not the grid position, picks the device, because the grid's order
            // can differ from DeviceInfo.List.
            DeviceInfo device = DeviceInfo.List[Convert.ToInt32(dataGridView1.SelectedRows[0].Cells["index"].Value)];
            // The chosen device and the skip choice are written to the settings, SSL as 1 or 0.
            SetConfig.Save(SetSections.ConnectInfo, "device_name", device.DeviceNm);
            SetConfig.Save(SetSections.ConnectInfo, "device_ipaddress", device.DispAddress);
            SetConfig.Save(SetSections.ConnectInfo, "device_port", device.PortNo.ToString());
            SetConfig.Save(SetSections.ConnectInfo, "device_protcol", device.IsSsl ? "1" : "0");
            SetConfig.Save(SetSections.ConnectInfo, "device_locate", device.Location);
            SetConfig.Save(SetSections.Environment, "skip_devicelist", ObjectionCheckBox1.Checked ? "1" : "0");

            Device = device.DeviceNm + " (" + device.DispAddress + ")";
            // CabinetData carries the device to SearchingBoxDialog, which connects to
            // ServerIpAddress, ServerPortNo and ServerSSL. Setting NextDialogID afterwards makes
            // MainMenu switch to the box list once this handler has returned, because the window's
            // handle exists by then.
            CabinetData cabinet = CabinetData.Instance();
            cabinet.ServerHostName = device.DeviceNm;
            cabinet.ServerIpAddress = device.DispAddress;
            cabinet.ServerPortNo = device.PortNo;
            cabinet.ServerSSL = device.IsSsl;
            cabinet.ServerLocation = device.Location;
            ((MainMenu)ParentForm).NextDialogID = MainMenu.DialogID.NTD02;
        }
    }
}
