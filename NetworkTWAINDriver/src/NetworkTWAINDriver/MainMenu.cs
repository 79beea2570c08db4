/*
 * The driver's main window. It hosts one screen at a time: the device list (NTD01), the box list
 * (NTD02) and the document list (NTD03). A screen sets NextDialogID to move on: a screen opened
 * forward is made anew and searches at once, going back shows the earlier screen again, and NTD00
 * closes the window. Under TWAIN it passes the data source's window messages to the current
 * screen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NetworkTWAINDriver.Classes;
using NetworkTWAINDriver.Classes.Cfg;
using NetworkTWAINDriver.Classes.Codes;
using NetworkTWAINDriverUserInterface.UI.Controll;

namespace NetworkTWAINDriver
{
    public class MainMenu : BaseForm
    {
        public enum DialogID
        {
            /// <summary>Close the window.</summary>
            NTD00,
            /// <summary>Device list.</summary>
            NTD01,
            /// <summary>Box list.</summary>
            NTD02,
            /// <summary>Document list.</summary>
            NTD03
        }

        /// <summary>Driver windows open in this process.</summary>
        private static int openWindows = 0;

        private SelectObjectUserControl[] pages = new SelectObjectUserControl[4];
        private SelectObjectUserControl currentPage;
        private List<Control> closedPages = new List<Control>();
        private DialogID nextDialogID = DialogID.NTD00;
        private ToolTip toolTip1 = new ToolTip();

        /// <summary>The TWAIN data source's thread, which the driver posts its messages to.</summary>
        public IntPtr ParentHandle = IntPtr.Zero;
        /// <summary>The data source's message loop (its application window).</summary>
        public IntPtr RoopHandle = IntPtr.Zero;

        public MainMenu()
        {
            ClientSize = new Size(538, 459);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>True while another driver window is open.</summary>
        public bool ExistNtd()
        {
            return openWindows > 0;
        }

        /// <summary>The screen to show next; set from a screen's handler, the change follows it.</summary>
        public DialogID NextDialogID
        {
            get { return nextDialogID; }
            set
            {
                nextDialogID = value;
                if (IsHandleCreated)
                {
                    BeginInvoke(new MethodInvoker(ChangePage));
                }
                else
                {
                    ChangePage();
                }
            }
        }

        private void ChangePage()
        {
            DialogID id = nextDialogID;
            if (id == DialogID.NTD00)
            {
                Close();
                return;
            }
            if (currentPage != null && currentPage.PageDialogID == id)
            {
                return;
            }
            // Screens past the one shown next are left behind; a later forward step makes them anew.
            for (int i = (int)id + 1; i < pages.Length; i++)
            {
                if (pages[i] != null)
                {
                    Controls.Remove(pages[i]);
                    closedPages.Add(pages[i]);
                    pages[i] = null;
                }
            }
            SelectObjectUserControl page = pages[(int)id];
            if (page == null)
            {
                if (id == DialogID.NTD01)
                {
                    page = new SelectDeviceUserControl();
                }
                else if (id == DialogID.NTD02)
                {
                    page = new SelectBoxUserControl();
                }
                else
                {
                    page = new SelectImageUserControl();
                }
                page.ShowSerchDialog = true;
                page.ForwordPage = currentPage;
                pages[(int)id] = page;
            }
            if (currentPage != null)
            {
                Controls.Remove(currentPage);
            }
            currentPage = page;
            // The window takes the size of the screen's controls, which Mono scales with its font
            // (a derived screen's twice).
            Rectangle bounds = Rectangle.Empty;
            foreach (Control control in page.Controls)
            {
                bounds = bounds.IsEmpty ? control.Bounds : Rectangle.Union(bounds, control.Bounds);
            }
            // The window keeps its centre (under TWAIN it was placed over the application's window).
            Point centre = new Point(Left + Width / 2, Top + Height / 2);
            ClientSize = new Size(bounds.Right + bounds.Left + 4, bounds.Bottom + bounds.Left + 4);
            Location = new Point(centre.X - Width / 2, centre.Y - Height / 2);
            page.Dock = DockStyle.Fill;
            Controls.Add(page);
            toolTip1.RemoveAll();
            Dictionary<Control, string> helpList = page.HelpList;
            if (helpList != null)
            {
                foreach (KeyValuePair<Control, string> help in helpList)
                {
                    toolTip1.SetToolTip(help.Key, help.Value);
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            openWindows++;
            base.OnLoad(e);
            // The saved skip options open the window past the device list, or past the box list too.
            DialogID first = DialogID.NTD01;
            if ("1".Equals(SetConfig.GetSetting(SetSections.Environment, "skip_devicelist")))
            {
                first = "1".Equals(SetConfig.GetSetting(SetSections.Environment, "skip_boxlist")) ? DialogID.NTD03 : DialogID.NTD02;
            }
            nextDialogID = first;
            ChangePage();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            openWindows--;
            foreach (Control page in closedPages)
            {
                page.Dispose();
            }
            closedPages.Clear();
            base.OnFormClosed(e);
        }

        /// <summary>
        /// 1025 (make the next page) and 1027 (end of the transfer) go to the current screen;
        /// after 1027 the data source's Ntd_TerminateImageData is released. 1026 closes the window.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Result == TWAINMessage.Posted ? m.Msg : 0)
            {
                case (int)TWAINMessage.TWAIN_WM_MESSAGE.TWM_GETIMAGEDATA:
                case (int)TWAINMessage.TWAIN_WM_MESSAGE.TWM_TERMINATEIMAGEDATA:
                    LogUtil.PutInfoLog("[MainMenu]TWAIN MSG " + m.Msg + " wParam=" + m.WParam);
                    // The screen may start background work (Mono: see UIThreadContext).
                    UIThreadContext.Install();
                    if (currentPage != null)
                    {
                        currentPage.TWAINGetTWAINMessage((TWAINMessage.TWAIN_WM_MESSAGE)m.Msg, new object[] { m.WParam, m.LParam });
                    }
                    if (m.Msg == (int)TWAINMessage.TWAIN_WM_MESSAGE.TWM_TERMINATEIMAGEDATA)
                    {
                        CabinetData.Instance().WaitSignal.Set();
                    }
                    return;
                case (int)TWAINMessage.TWAIN_WM_MESSAGE.TWM_TERMINATEUI:
                    LogUtil.PutInfoLog("[MainMenu]TWAIN MSG Terminate UI mode=" + m.WParam);
                    Close();
                    return;
            }
            base.WndProc(ref m);
        }
    }
}
