/*
 * The messages the driver exchanges with the TWAIN data source that hosts it: the data source
 * posts TWAIN_WM_MESSAGE ids to the driver's window (WINAPI_PostMessage), and the driver posts
 * MessageCode and TWAINVALUE ids to the data source's thread (WINAPI_PostThreadMessage).
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NetworkTWAINDriver.Classes
{
    public class TWAINMessage
    {
        /// <summary>Messages the data source posts to the driver's window.</summary>
        public enum TWAIN_WM_MESSAGE
        {
            /// <summary>Make the next page (Ntd_GetImageData).</summary>
            TWM_GETIMAGEDATA = 1025,
            /// <summary>Close the window (Ntd_TerminateUI); wParam is the mode.</summary>
            TWM_TERMINATEUI = 1026,
            /// <summary>End (wParam 1) or cancel the transfer (Ntd_TerminateImageData).</summary>
            TWM_TERMINATEIMAGEDATA = 1027
        }

        /// <summary>Messages the driver posts to the data source's thread.</summary>
        public enum MessageCode
        {
            /// <summary>OK was pressed on the document list: the transfer may start.</summary>
            ID_OKBTN = 0x8001,
            /// <summary>The person gave up a failed transfer: the pages are to be dropped.</summary>
            NTD_DELETEIMAGEDATA = 0x8002
        }

        [DllImport("user32.dll")]
        private static extern bool PostThreadMessage(uint idThread, uint Msg, IntPtr wParam, IntPtr lParam);

        private static readonly MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// The Result a message posted with WINAPI_PostMessage arrives with. Mono's windows use the
        /// same numbers for messages of their own (1025 and 1027 among them), which arrive with
        /// Result zero and are no TWAIN messages.
        /// </summary>
        public static readonly IntPtr Posted = new IntPtr(0x4E5444);

        /// <summary>
        /// Queues the message for the window of this process that hWnd names; it reaches the
        /// window's WndProc later, on the window's own thread.
        /// </summary>
        public static bool WINAPI_PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            Control window = Control.FromHandle(hWnd);
            if (window == null)
            {
                return false;
            }
            window.BeginInvoke(new MethodInvoker(delegate
            {
                Message message = Message.Create(hWnd, msg, wParam, lParam);
                message.Result = Posted;
                wndProc.Invoke(window, new object[] { message });
            }));
            return true;
        }

        public static bool WINAPI_PostThreadMessage(uint threadId, int msg, IntPtr wParam, IntPtr lParam)
        {
            return PostThreadMessage(threadId, (uint)msg, wParam, lParam);
        }
    }

    /// <summary>Messages the driver posts to the data source's thread about a transfer.</summary>
    public enum TWAINVALUE
    {
        /// <summary>A page was made; wParam 2 = more follow, 1 = the last one, -1 = error.</summary>
        TWM_TWAINDLFILE_COMPLTE = 0x8011,
        /// <summary>The transfer was cancelled.</summary>
        TWM_TWAINCPC_COMPLTE = 0x8012
    }
}
