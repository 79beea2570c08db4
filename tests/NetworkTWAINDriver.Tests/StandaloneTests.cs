using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using NetworkTWAINDriver.Classes;
using NetworkTWAINDriver.Classes.Cfg;
using NetworkTWAINDriver.Classes.Codes;
using NetworkTWAINDriverUserInterface.UI.Controll;
using NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService;
using Xunit;

namespace NetworkTWAINDriver.Tests
{
    /// <summary>
    /// The standalone program (J1-J8) against the device stand-in: the main window and its screens
    /// as Program starts them, and the progress dialogs on the shared state as the screens drive
    /// them. Settings and CabinetData are put back after each test.
    /// </summary>
    public class StandaloneTests : IDisposable
    {
        readonly List<Tuple<SetSections, string, string>> saved = new List<Tuple<SetSections, string, string>>();
        readonly EXECTYPE execType = CabinetData.Instance().ExecType;
        readonly string discoveryPort = Environment.GetEnvironmentVariable("NTD_DISCOVERY_PORT");
        readonly List<Form> windows = new List<Form>();

        public StandaloneTests()
        {
            foreach (string key in new[] { "device_name", "device_ipaddress", "device_port", "device_protcol", "device_locate", "box_id", "box_name", "box_pass", "box_docnum" })
            {
                saved.Add(Tuple.Create(SetSections.ConnectInfo, key, SetConfig.GetSetting(SetSections.ConnectInfo, key)));
            }
            foreach (string key in new[] { "skip_devicelist", "skip_boxlist", "readfile_delete", "lastopen_directry" })
            {
                saved.Add(Tuple.Create(SetSections.Environment, key, SetConfig.GetSetting(SetSections.Environment, key)));
            }
            CabinetData.Instance().ClearData();
            CabinetData.Instance().ExecType = EXECTYPE.EXECTYPE_STANDALONE;
        }

        public void Dispose()
        {
            foreach (var s in saved)
            {
                SetConfig.Save(s.Item1, s.Item2, s.Item3);
            }
            Environment.SetEnvironmentVariable("NTD_DISCOVERY_PORT", discoveryPort);
            CabinetData.Instance().ClearData();
            CabinetData.Instance().ExecType = execType;
            // Closed, not only disposed: the window counts itself open until it closes.
            foreach (Form window in windows.Where(w => !w.IsDisposed))
            {
                window.Close();
            }
        }

        // J1-J3: the device list finds the stand-in; OK with "skip next time" saves it, and the next
        // start opens its box list, with counts, "--" for the password box and no empty box.
        [Fact]
        public void DeviceListFindsTheDeviceAndTheNextStartListsItsBoxes()
        {
            using (var device = new DeviceStandIn())
            {
                Environment.SetEnvironmentVariable("NTD_DISCOVERY_PORT", device.DiscoveryPort.ToString());
                SetConfig.Save(SetSections.Environment, "skip_devicelist", "0");
                MainMenu window = Start();
                DataGridView devices = Show<SelectDeviceUserControl>(window);
                Assert.Equal(new[] { "Scanner stand-in", "127.0.0.1", "Loopback lab" }, Row(Assert.Single(devices.Rows.Cast<DataGridViewRow>())).Take(3));
                ((CheckBox)window.Controls.Find("ObjectionCheckBox1", true)[0]).Checked = true;
                ((Button)window.Controls.Find("ObjectionButton5", true)[0]).PerformClick();
                Show<SelectBoxUserControl>(window);
                window.Close();

                CabinetData.Instance().ClearData();
                window = Start();
                DataGridView boxes = Show<SelectBoxUserControl>(window);
                Assert.Equal(new[] { "Private --", "Scans 2" }, boxes.Rows.Cast<DataGridViewRow>().Select(r => Row(r)[0] + " " + Row(r)[1]).OrderBy(s => s, StringComparer.Ordinal));

                // J4: OK on the password box asks for its password, naming that box.
                boxes.Rows.Cast<DataGridViewRow>().First(r => Row(r)[0] == "Private").Selected = true;
                string prompt = null;
                using (var timer = new System.Windows.Forms.Timer())
                {
                    timer.Tick += delegate
                    {
                        foreach (InputPasswordDialog ask in Application.OpenForms.OfType<InputPasswordDialog>().ToArray())
                        {
                            prompt = string.Join("|", ask.Controls.OfType<Label>().Select(l => l.Text));
                            ask.Close();
                        }
                    };
                    timer.Start();
                    Click(window, "ObjectionButton5");
                }
                Assert.Contains("|Box: Private|", prompt);
            }
        }

        // J5: with skip_boxlist too the window opens on the saved box's documents, asked for in
        // batches of dl_split (50) and merged, at most dl_maxinfo (200): the oldest 200 of 230.
        [Fact]
        public void DocumentListMergesTheBatchesUpToDlMaxinfo()
        {
            using (var device = new DeviceStandIn())
            {
                var names = new List<string>();
                for (int i = 0; i < 228; i++)
                {
                    string file = Path.Combine(device.Folder, "1_Scans", "doc" + i.ToString("D3") + ".pdf");
                    File.WriteAllText(file, "x");
                    File.SetLastWriteTime(file, new DateTime(2001, 1, 1).AddMinutes(i));
                    names.Add(Path.GetFileName(file));
                }
                Connect(device, 1);
                DataGridView documents = Show<SelectImageUserControl>(Start());
                Assert.Equal(names.Take(200), documents.Rows.Cast<DataGridViewRow>().Select(r => Row(r)[0]).OrderBy(s => s));
            }
        }

        // J6: a document downloads into the chosen folder, the same dialog shown again for the
        // next one; a name leading out of the folder is refused on the UI thread, nothing written.
        [Fact]
        public void DownloadWritesTheFileAndRefusesANameLeavingTheFolder()
        {
            using (var device = new DeviceStandIn(80))
            {
                string folder = Path.Combine(device.Folder, "saved");
                Directory.CreateDirectory(folder);
                Assert.Equal(WORKINGDIALOG_RESULT.RESULT_NOERROR, List(device, 1));
                CabinetData cabinet = CabinetData.Instance();
                // A name as a device could answer it.
                var evil = new Document();
                evil.docname = "..\\evil.tif";
                cabinet.DocumentListCabinet.results = cabinet.DocumentListCabinet.results.Concat(new[] { evil }).ToArray();
                evil.docid = "evil";
                cabinet.LocalFilePath = folder;
                cabinet.SelectDocid = new[] { cabinet.DocumentListCabinet.results.First(d => d.docname == "two-pages.tif").docid, "evil" };
                var errors = new List<Exception>();
                using (var dialog = new ReadingDocumentDialog(0))
                {
                    // After the refusal the dialog stays open (a close becomes a cancel): hidden here.
                    ThreadExceptionEventHandler handler = (sender, e) => { errors.Add(e.Exception); dialog.Hide(); };
                    Application.ThreadException += handler;
                    try
                    {
                        cabinet.SelectDocidIndex = 0;
                        Bounded(() => dialog.ShowDialog());
                        Assert.Equal(WORKINGDIALOG_RESULT.RESULT_NOERROR, dialog.WorkingDlgResult);
                        cabinet.SelectDocidIndex = 1;
                        Bounded(() => dialog.ShowDialog());
                    }
                    finally
                    {
                        Application.ThreadException -= handler;
                    }
                }
                Assert.Equal("ファイル名が不正", Assert.Single(errors).Message);
                Assert.Equal(File.ReadAllBytes(Path.Combine(device.Folder, "1_Scans", "two-pages.tif")), File.ReadAllBytes(Path.Combine(folder, "two-pages.tif")));
                Assert.Single(Directory.GetFiles(folder));
                Assert.False(File.Exists(Path.Combine(device.Folder, "evil.tif")));
            }
        }

        // J6: OK downloads the selected documents, by their ids, into the chosen folder; one gone
        // from the device stops it (Cancel on the notice), and "delete after reading" takes only
        // what was downloaded off the device and the list.
        [Fact]
        public void OkDownloadsTheSelectionAndDeletesOnlyWhatArrived()
        {
            using (var device = new DeviceStandIn(80))
            {
                string scans = Path.Combine(device.Folder, "1_Scans");
                string folder = Path.Combine(device.Folder, "saved");
                Directory.CreateDirectory(folder);
                File.Copy(Path.Combine(scans, "one-page.tif"), Path.Combine(scans, "three.tif"));
                Connect(device, 1);
                SetConfig.Save(SetSections.Environment, "readfile_delete", "1");
                SetConfig.Save(SetSections.Environment, "lastopen_directry", folder);
                MainMenu window = Start();
                DataGridView documents = Show<SelectImageUserControl>(window);
                foreach (DataGridViewRow row in documents.Rows)
                {
                    row.Selected = Row(row)[0] != "three.tif";
                }
                // The documents go in the order SelectDocid takes them: the last selected row first.
                string first = Row(documents.SelectedRows[documents.SelectedRows.Count - 1])[0];
                string second = Row(documents.SelectedRows[0])[0];
                byte[] expected = File.ReadAllBytes(Path.Combine(scans, first));
                File.Delete(Path.Combine(scans, second));
                Answering(NameConfig.GetSetting(NameSections.ErrDialog, "cancel_button"), () => Click(window, "ObjectionButton5"));

                Assert.Equal(new[] { first }, Directory.GetFiles(folder).Select(Path.GetFileName));
                Assert.Equal(expected, File.ReadAllBytes(Path.Combine(folder, first)));
                Assert.Equal(new[] { "three.tif" }, Directory.GetFiles(scans).Select(Path.GetFileName));
                Assert.Equal(new[] { second, "three.tif" }.OrderBy(n => n, StringComparer.Ordinal), documents.Rows.Cast<DataGridViewRow>().Select(r => Row(r)[0]).OrderBy(n => n, StringComparer.Ordinal));
            }
        }

        // J7: Delete, once confirmed, deletes the selected document, by its id, on the device and
        // in the list.
        [Fact]
        public void DeleteRemovesTheSelectedDocumentOnTheDeviceAndInTheList()
        {
            using (var device = new DeviceStandIn())
            {
                Connect(device, 1);
                MainMenu window = Start();
                DataGridView documents = Show<SelectImageUserControl>(window);
                foreach (DataGridViewRow row in documents.Rows)
                {
                    row.Selected = Row(row)[0] == "one-page.tif";
                }
                Answering(null, () => Click(window, "ObjectionButton3"));
                Assert.Equal(new[] { "two-pages.tif" }, Directory.GetFiles(Path.Combine(device.Folder, "1_Scans")).Select(Path.GetFileName));
                Assert.Equal(new[] { "two-pages.tif" }, documents.Rows.Cast<DataGridViewRow>().Select(r => Row(r)[0]));
            }
        }

        // J4, J7: a password box lists only with the right password, which goes with the delete
        // too: the document goes on the device and the box's count follows.
        [Fact]
        public void PasswordBoxListsAndDeletesWithTheEnteredPassword()
        {
            using (var device = new DeviceStandIn())
            {
                CabinetData cabinet = CabinetData.Instance();
                cabinet.Inputpass = "4321";
                Assert.Equal(WORKINGDIALOG_RESULT.RESULT_ERROR, List(device, 2));
                cabinet.Inputpass = "1234";
                Assert.Equal(WORKINGDIALOG_RESULT.RESULT_NOERROR, Run(new SearchingDocumentDialog()));
                Document listed = Assert.Single(cabinet.DocumentListCabinet.results);
                Assert.Equal("private.pdf", listed.docname);

                cabinet.SelectDocid = new[] { listed.docid };
                Assert.Equal(WORKINGDIALOG_RESULT.RESULT_NOERROR, Run(new DeleteingDocumentDialog(1)));
                Assert.False(File.Exists(Path.Combine(device.Folder, "2_Private", "private.pdf")));
                Assert.Equal(0, cabinet.GetImageBox(2).docNum);
            }
        }

        // J8: nothing answering at the device's address is an error.
        [Fact]
        public void UnreachableDeviceGivesAnError()
        {
            using (var nothing = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                nothing.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                CabinetData.Instance().ServerIpAddress = "127.0.0.1";
                CabinetData.Instance().ServerPortNo = ((IPEndPoint)nothing.LocalEndPoint).Port;
                Assert.Equal(WORKINGDIALOG_RESULT.RESULT_ERROR, Run(new SearchingBoxDialog()));
                Assert.Null(CabinetData.Instance().ImageBoxListCabinet);
            }
        }

        /// <summary>Points the saved connection at the device and at its box, as the list screens save them.</summary>
        static void Connect(DeviceStandIn device, int boxid)
        {
            SetConfig.Save(SetSections.ConnectInfo, "device_ipaddress", "127.0.0.1");
            SetConfig.Save(SetSections.ConnectInfo, "device_port", device.Port.ToString());
            SetConfig.Save(SetSections.ConnectInfo, "device_protcol", "0");
            SetConfig.Save(SetSections.ConnectInfo, "box_id", boxid.ToString());
            SetConfig.Save(SetSections.ConnectInfo, "box_pass", "0");
            SetConfig.Save(SetSections.Environment, "skip_devicelist", "1");
            SetConfig.Save(SetSections.Environment, "skip_boxlist", "1");
        }

        static void Click(MainMenu window, string button)
        {
            Bounded(() => ((Button)window.Controls.Find(button, true)[0]).PerformClick());
        }

        /// <summary>
        /// Runs the step, answering what it asks: the folder dialog with OK, a question with Yes,
        /// the error notice with the given button. A progress dialog whose start fails is hidden
        /// (its close would be a cancel), and the failure fails the test.
        /// </summary>
        static void Answering(string notice, Action step)
        {
            var errors = new List<Exception>();
            ThreadExceptionEventHandler failed = (sender, e) =>
            {
                errors.Add(e.Exception);
                foreach (WorkingDialog dialog in Application.OpenForms.OfType<WorkingDialog>().ToArray())
                {
                    dialog.Hide();
                }
            };
            Application.ThreadException += failed;
            using (var timer = new System.Windows.Forms.Timer())
            {
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        string answer = form is NotificationPopDlg ? notice
                            : form.GetType().Name == "DialogForm" ? "OK" : form.GetType().Name == "MessageBoxForm" ? "Yes" : null;
                        Button button = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text == answer);
                        if (button != null)
                        {
                            button.PerformClick();
                        }
                    }
                };
                timer.Start();
                try
                {
                    Bounded(step);
                }
                finally
                {
                    Application.ThreadException -= failed;
                }
            }
            Assert.Empty(errors);
        }

        /// <summary>The main window, as Program makes it.</summary>
        MainMenu Start()
        {
            var window = new MainMenu();
            windows.Add(window);
            return window;
        }

        /// <summary>The box list and then the box's documents, as the screens fetch them.</summary>
        static WORKINGDIALOG_RESULT List(DeviceStandIn device, int boxid)
        {
            CabinetData.Instance().ServerIpAddress = "127.0.0.1";
            CabinetData.Instance().ServerPortNo = device.Port;
            Assert.Equal(WORKINGDIALOG_RESULT.RESULT_NOERROR, Run(new SearchingBoxDialog()));
            CabinetData.Instance().SelectBoxid = boxid;
            return Run(new SearchingDocumentDialog());
        }

        static WORKINGDIALOG_RESULT Run(WorkingDialog dialog)
        {
            using (dialog)
            {
                Bounded(() => dialog.ShowDialog());
                return dialog.WorkingDlgResult;
            }
        }

        /// <summary>Shows the window and pumps its messages until the screen T lists rows.</summary>
        static DataGridView Show<T>(MainMenu window) where T : Control
        {
            DataGridView grid = null;
            window.Show();
            DateTime end = DateTime.Now.AddSeconds(60);
            Bounded(() =>
            {
                while (grid == null || grid.Rows.Count == 0)
                {
                    Assert.True(DateTime.Now < end, typeof(T).Name + " listed nothing");
                    Application.DoEvents();
                    Thread.Sleep(20);
                    T page = window.Controls.OfType<T>().FirstOrDefault();
                    grid = page == null ? null : (DataGridView)page.Controls.Find("dataGridView1", true)[0];
                }
            });
            return grid;
        }

        /// <summary>Runs the step; forms still open after a minute are closed (no test waits for a person).</summary>
        static void Bounded(Action step)
        {
            using (var guard = new System.Windows.Forms.Timer())
            {
                guard.Interval = 60000;
                guard.Tick += delegate
                {
                    guard.Stop();
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        form.Close();
                    }
                };
                guard.Start();
                step();
            }
        }

        static string[] Row(DataGridViewRow row)
        {
            return row.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)).ToArray();
        }
    }
}
