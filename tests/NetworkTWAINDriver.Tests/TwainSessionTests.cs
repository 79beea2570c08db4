using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using NetworkTWAINDriver.Classes;
using NetworkTWAINDriver.Classes.Cfg;
using NetworkTWAINDriver.Classes.Codes;
using NetworkTWAINDriver.NetworkTWAINDriverUserInterface;
using Xunit;

namespace NetworkTWAINDriver.Tests
{
    /// <summary>
    /// A TWAIN session (J9) driven as a data source drives it: NetworkTWAINDriverUI's calls, the
    /// documents picked on the driver's own document list, the messages read with GetMessage.
    /// Downloads go to port 80, so the device stand-in listens there.
    /// </summary>
    public class TwainSessionTests
    {
        /// <summary>
        /// Matches the Win32 MSG that GetMessage fills, field by field in the same order, with the
        /// point split into x and y, so the fields must not be reordered.
        /// </summary>
        struct MSG { public IntPtr hwnd; public uint message; public IntPtr wParam; public IntPtr lParam; public uint time; public int x, y; }

        /// <summary>
        /// With no window and a 0 to 0 filter, this takes any message posted to the calling
        /// thread's queue, blocking until one arrives; 0 means WM_QUIT.
        /// </summary>
        [DllImport("user32.dll")]
        static extern int GetMessage(out MSG msg, IntPtr hWnd, uint min, uint max);

        /// <summary>
        /// Passed to Ntd_StartUI so the driver posts to this thread's queue, which is why Next must
        /// run on the same thread that started the UI.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern uint GetCurrentThreadId();

        [Fact]
        public void SessionHandsOverOneBmpPerPageAndEndsWithOne()
        {
            using (var device = new DeviceStandIn(80))
            {
                string folder = Path.Combine(device.Folder, "pages");
                Assert.Equal(1, Session(device, () => Run(folder, "two-pages.tif", "one-page.tif")));
                string[] pages = Directory.GetFiles(folder, "*.bmp");
                // two-pages.tif gives two pages and one-page.tif gives one, one BMP per
                // Ntd_GetImageData round: 2 + 1 = 3.
                Assert.Equal(3, pages.Length);
                foreach (string page in pages)
                {
                    using (var bmp = new Bitmap(page))
                    {
                        Assert.True(bmp.Width > 0 && bmp.Height > 0);
                    }
                }
            }
        }

        [Fact]
        public void DocumentTheConverterCannotReadEndsWithError()
        {
            using (var device = new DeviceStandIn(80))
            {
                // Copying private.pdf into box 1 puts it on that box's document list, so this
                // session hands it to the converter.
                File.Copy(Path.Combine(device.Folder, "2_Private", "private.pdf"), Path.Combine(device.Folder, "1_Scans", "private.pdf"));
                Assert.Equal(-1, Session(device, () => Run(Path.Combine(device.Folder, "pages"), "private.pdf")));
            }
        }

        // The person closes the driver's window (Cancel) before the data source ends the session:
        // Ntd_TerminateUI still returns.
        [Fact]
        public void TerminateUIReturnsAfterThePersonClosedTheWindow()
        {
            using (var device = new DeviceStandIn())
            {
                Assert.Equal(1, Session(device, () =>
                {
                    var ui = new NetworkTWAINDriverUI();
                    using (var app = new Form())
                    {
                        Control window = Control.FromHandle(ui.Ntd_StartUI((uint)app.Handle.ToInt64(), true, GetCurrentThreadId()));
                        Grid(window);
                        // Invoke runs the click on the thread that owns the window's handle.
                        window.Invoke(new MethodInvoker(() => ((Button)window.Controls.Find("ObjectionButton6", true)[0]).PerformClick()));
                        // Polls for up to 300 × 100 ms, that is 30 seconds.
                        for (int i = 0; !window.IsDisposed; i++)
                        {
                            Assert.True(i < 300, "the window stayed open");
                            Thread.Sleep(100);
                        }
                        int result = 0;
                        // A separate background thread lets Join time out if Ntd_TerminateUI
                        // hangs, instead of blocking the session thread until Session's minute
                        // runs out.
                        var terminate = new Thread(() => result = ui.Ntd_TerminateUI(0));
                        terminate.IsBackground = true;
                        terminate.Start();
                        Assert.True(terminate.Join(10000), "Ntd_TerminateUI did not return");
                        return result;
                    }
                }));
            }
        }

        /// <summary>
        /// Points the settings at the device, then runs the session on a thread of its own (whose
        /// message queue the driver posts to), bounded in time; returns the end code.
        /// </summary>
        static int Session(DeviceStandIn device, Func<int> run)
        {
            var saved = new List<Tuple<SetSections, string, string>>();
            Action<SetSections, string, string> set = (section, key, value) =>
            {
                // The old value is kept before each overwrite so the loop after Join can put every
                // changed setting back.
                saved.Add(Tuple.Create(section, key, SetConfig.GetSetting(section, key)));
                SetConfig.Save(section, key, value);
            };
            set(SetSections.ConnectInfo, "device_ipaddress", "127.0.0.1");
            set(SetSections.ConnectInfo, "device_port", device.Port.ToString());
            set(SetSections.ConnectInfo, "box_id", "1");
            set(SetSections.Environment, "skip_devicelist", "1");
            set(SetSections.Environment, "skip_boxlist", "1");
            set(SetSections.Environment, "filesmsg_view_setting", "0");
            int end = 0;
            Exception error = null;
            var thread = new Thread(() => { try { end = run(); } catch (Exception e) { error = e; } });
            thread.IsBackground = true;
            thread.Start();
            bool ended = thread.Join(60000);
            foreach (var s in saved)
            {
                SetConfig.Save(s.Item1, s.Item2, s.Item3);
            }
            Assert.True(ended, "the TWAIN session did not end");
            Assert.Null(error);
            return end;
        }

        static int Run(string folder, params string[] docs)
        {
            Directory.CreateDirectory(folder);
            var ui = new NetworkTWAINDriverUI();
            // The handle is made unset before the session and is only waited on after
            // Ntd_TerminateImageData, where the test expects it to be set.
            using (var app = new Form())
            using (var terminated = new EventWaitHandle(false, EventResetMode.ManualReset, "NTD_TERMINATEIMAGEDATA_EVENT"))
            {
                IntPtr handle = ui.Ntd_StartUI((uint)app.Handle.ToInt64(), true, GetCurrentThreadId());
                Assert.NotEqual(IntPtr.Zero, handle);
                try
                {
                    // One driver window at a time.
                    Assert.Equal(IntPtr.Zero, ui.Ntd_StartUI((uint)app.Handle.ToInt64(), true, GetCurrentThreadId()));

                    // The document list searches when it first shows; then the documents are picked and OK pressed.
                    Control window = Control.FromHandle(handle);
                    DataGridView grid = Grid(window);
                    window.Invoke(new MethodInvoker(() =>
                    {
                        grid.ClearSelection();
                        foreach (DataGridViewRow row in grid.Rows)
                        {
                            row.Selected = docs.Contains(row.Cells[0].Value.ToString());
                        }
                        ((Button)window.Controls.Find("ObjectionButton5", true)[0]).PerformClick();
                    }));
                    // Pressing OK posts ID_OKBTN to this thread; Next blocks until it arrives.
                    Assert.Equal((uint)TWAINMessage.MessageCode.ID_OKBTN, Next().message);
                    // The picked documents go by their ids.
                    CabinetData cabinet = CabinetData.Instance();
                    // Both sides are sorted, so only the set of ids counts, not the order of
                    // selection.
                    Assert.Equal(docs.Select(d => cabinet.DocumentListCabinet.results.First(r => r.docname == d).docid).OrderBy(id => id),
                        cabinet.SelectDocid.OrderBy(id => id));

                    // Starting at 2 makes the loop run at least once; each round ends with the
                    // wParam of the completion message, and any value other than 2 stops it, so in
                    // the first test three rounds mean two 2s and then 1.
                    int end = 2;
                    for (int page = 1; end == 2; page++)
                    {
                        // The path goes as the host's char buffer (system code page, NUL-ended) read as UTF-16.
                        string path = Path.Combine(folder, "page" + page + ".bmp") + "\0\0";
                        // The trailing NULs make sure the buffer still ends in zero bytes once the
                        // bytes are read in UTF-16 pairs.
                        Assert.Equal(1, ui.Ntd_GetImageData(Encoding.Unicode.GetString(Encoding.Default.GetBytes(path))));
                        MSG msg = Next();
                        Assert.Equal((uint)TWAINVALUE.TWM_TWAINDLFILE_COMPLTE, msg.message);
                        end = msg.wParam.ToInt32();
                    }
                    ui.Ntd_TerminateImageData(1);
                    Assert.True(terminated.WaitOne(30000));
                    return end;
                }
                finally
                {
                    // Always closing the UI matters because a second Ntd_StartUI is refused while
                    // a driver window is open.
                    ui.Ntd_TerminateUI(0);
                }
            }
        }

        /// <summary>Waits for the document list to list rows.</summary>
        static DataGridView Grid(Control window)
        {
            DataGridView grid = null;
            for (int i = 0; grid == null; i++)
            {
                Assert.True(i < 300, "the document list stayed empty");
                Thread.Sleep(100);
                // The controls are read through Invoke on the window's own thread; up to 300 tries
                // 100 ms apart.
                window.Invoke(new MethodInvoker(() =>
                {
                    var found = (DataGridView)window.Controls.Find("dataGridView1", true).FirstOrDefault();
                    // A grid found with no rows yet counts as not found, so Grid returns only once
                    // the search has listed documents.
                    grid = found != null && found.Rows.Count > 0 ? found : null;
                }));
            }
            return grid;
        }

        static MSG Next()
        {
            MSG msg;
            // A non-zero result means a message other than WM_QUIT was taken.
            Assert.NotEqual(0, GetMessage(out msg, IntPtr.Zero, 0, 0));
            return msg;
        }
    }
}
