/*
 * Stand-in for the TWAIN data source, the host program that loads the driver: it does the host's
 * part and no more. Its window stands for the scanning application. On a thread of its own, whose
 * message queue the driver posts to, it opens the driver's window (Ntd_StartUI), waits until the
 * person has picked documents and pressed OK (ID_OKBTN), asks for one page after another as
 * <folder>/pageN.bmp (Ntd_GetImageData; the driver answers TWM_TWAINDLFILE_COMPLTE, wParam 2 = more,
 * 1 = done, -1 = error), ends the transfer (Ntd_TerminateImageData(1), then the driver signals
 * NTD_TERMINATEIMAGEDATA_EVENT), closes the driver's window (Ntd_TerminateUI) and prints the files.
 * Usage: mono TwainDataSource.exe <folder>
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using NetworkTWAINDriver.Classes;
using NetworkTWAINDriver.NetworkTWAINDriverUserInterface;

static class TwainDataSource
{
    [StructLayout(LayoutKind.Sequential)]
    struct MSG { public IntPtr hwnd; public uint message; public IntPtr wParam; public IntPtr lParam; public uint time; public int x, y; }

    [DllImport("user32.dll")]
    static extern int GetMessage(out MSG msg, IntPtr hWnd, uint min, uint max);

    [DllImport("kernel32.dll")]
    static extern uint GetCurrentThreadId();

    [STAThread]
    static int Main(string[] args)
    {
        string folder = Path.GetFullPath(args[0]);
        Directory.CreateDirectory(folder);
        Form app = new Form();
        app.Text = "Scanning application (TWAIN data source stand-in)";
        app.Size = new System.Drawing.Size(800, 600);
        int end = 0;
        // As in a scanning application, the window's thread runs a message loop; the driver's
        // window is centred on this window and owned by it.
        app.Shown += delegate
        {
            IntPtr handle = app.Handle;
            Thread session = new Thread(delegate()
            {
                end = Session(handle, folder);
                app.BeginInvoke(new MethodInvoker(app.Close));
            });
            session.IsBackground = true;
            session.Start();
        };
        Application.Run(app);
        return end == 1 ? 0 : 1;
    }

    /// <summary>Returns the end code: 1 done, -1 error, 0 refused or given up.</summary>
    static int Session(IntPtr app, string folder)
    {
        NetworkTWAINDriverUI ui = new NetworkTWAINDriverUI();
        using (EventWaitHandle terminated = new EventWaitHandle(false, EventResetMode.ManualReset, "NTD_TERMINATEIMAGEDATA_EVENT"))
        {
            if (ui.Ntd_StartUI((uint)app.ToInt64(), true, GetCurrentThreadId()) == IntPtr.Zero)
            {
                Console.WriteLine("Ntd_StartUI refused (another driver window is open)");
                return 0;
            }
            MSG msg;
            do
            {
                if (GetMessage(out msg, IntPtr.Zero, 0, 0) == 0)
                {
                    return 0;
                }
            } while (msg.message != (uint)TWAINMessage.MessageCode.ID_OKBTN);

            int end = 2;
            int pages = 0;
            while (end == 2)
            {
                // The host hands over a char buffer (the path in the system code page, NUL-ended)
                // that arrives as a UTF-16 string; Ntd_GetImageData takes its bytes back.
                string path = Path.Combine(folder, "page" + ++pages + ".bmp");
                ui.Ntd_GetImageData(Encoding.Unicode.GetString(Encoding.Default.GetBytes(path + "\0\0")));
                do
                {
                    if (GetMessage(out msg, IntPtr.Zero, 0, 0) == 0)
                    {
                        return 0;
                    }
                } while (msg.message != (uint)TWAINVALUE.TWM_TWAINDLFILE_COMPLTE
                    && msg.message != (uint)TWAINVALUE.TWM_TWAINCPC_COMPLTE
                    && msg.message != (uint)TWAINMessage.MessageCode.NTD_DELETEIMAGEDATA);
                // A cancelled transfer or pages to be dropped end it as well.
                end = msg.message == (uint)TWAINVALUE.TWM_TWAINDLFILE_COMPLTE ? msg.wParam.ToInt32() : 0;
            }
            ui.Ntd_TerminateImageData(1);
            terminated.WaitOne();
            ui.Ntd_TerminateUI(0);

            for (int i = 1; i <= pages; i++)
            {
                FileInfo file = new FileInfo(Path.Combine(folder, "page" + i + ".bmp"));
                if (file.Exists)
                {
                    Console.WriteLine(file.FullName + " " + file.Length + " bytes");
                }
            }
            Console.WriteLine("end code " + end);
            return end;
        }
    }
}
