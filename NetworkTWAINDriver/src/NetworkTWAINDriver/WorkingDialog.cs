/*
 * Base of the progress dialogs (searching boxes, documents and devices, reading and deleting
 * documents). Each time the dialog becomes visible it runs DowWork on backgroundWorker1; the
 * derived dialog turns the outcome into daialogResult in RunWorkerCompleted and closes itself.
 * timer1 bounds how long a device whose disk sleeps is waited for: SetTimerThread arms it from the
 * worker, timer1_Tick sets timer_tick, and the worker then gives up.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NetworkTWAINDriver.Classes;
using NetworkTWAINDriver.Classes.Cfg;
using NetworkTWAINDriver.Classes.Codes;

namespace NetworkTWAINDriver
{
    public class WorkingDialog : BaseForm
    {
        protected BackgroundWorker backgroundWorker1;
        protected Timer timer1;
        protected Label label1;
        protected Button button1;
        protected ProgressBar progressBar1;
        protected PictureBox pictureBox1;

        /// <summary>Time limit of one request to the device (ms).</summary>
        protected int timeout = 30000;
        /// <summary>Wait between two requests while the device's disk sleeps (ms).</summary>
        protected int interval = 5000;
        /// <summary>Set when timer1 ran out: the sleeping device is given up.</summary>
        protected bool timer_tick = false;
        protected bool Is_Cancel = false;
        /// <summary>
        /// Starts as RESULT_NOERROR: the reading dialog keeps a document it has just downloaded
        /// under TWAIN only while the result is RESULT_NOERROR.
        /// </summary>
        protected WORKINGDIALOG_RESULT daialogResult = WORKINGDIALOG_RESULT.RESULT_NOERROR;

        public WORKINGDIALOG_RESULT WorkingDlgResult
        {
            get { return daialogResult; }
        }

        public WorkingDialog()
        {
            InitializeComponent();
            timeout = GetTimeOut("webserch_doc", timeout);
            interval = GetTimeOut("hddsleep_interval", interval);
            timer1.Interval = GetTimeOut("hddsleep_wait", 60000);
        }

        private static int GetTimeOut(string key, int defaultValue)
        {
            int value;
            return int.TryParse(NtdConfig.GetSetting(NtdSections.TimeOut, key), out value) ? value : defaultValue;
        }

        public string GetName(NameSections section, string key)
        {
            return NameConfig.GetSetting(section, key);
        }

        /// <summary>Sets the dialog's texts when it loads.</summary>
        protected virtual void CfgGetName()
        {
            Text = GetName(NameSections.SerchingDialog, "title_title");
            label1.Text = GetName(NameSections.SerchingDialog, "state_serching");
            button1.Text = GetName(NameSections.SerchingDialog, "cancel_button");
        }

        /// <summary>Starts the work; runs every time the dialog is shown.</summary>
        protected virtual void WorkingDialog_Shown(object sender, EventArgs e)
        {
            Is_Cancel = false;
            timer_tick = false;
            button1.Enabled = true;
            progressBar1.Value = 0;
            backgroundWorker1.RunWorkerAsync();
        }

        protected virtual void DowWork(object sender, DoWorkEventArgs e)
        {
        }

        protected virtual void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        protected virtual void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar1.Value = Math.Max(progressBar1.Minimum, Math.Min(progressBar1.Maximum, e.ProgressPercentage));
        }

        /// <summary>Shows that the work is being stopped.</summary>
        protected virtual void CancelControllView()
        {
            button1.Enabled = false;
        }

        protected virtual void button1_Click(object sender, EventArgs e)
        {
            Is_Cancel = true;
            if (backgroundWorker1.IsBusy)
            {
                backgroundWorker1.CancelAsync();
            }
            CancelControllView();
        }

        protected virtual void timer1_Tick(object sender, EventArgs e)
        {
            timer_tick = true;
            timer1.Stop();
        }

        protected virtual void setTimer()
        {
            label1.Text = GetName(NameSections.SerchingDialog, "state_waitting");
            timer1.Start();
        }

        protected virtual void clearTimer()
        {
            label1.Text = GetName(NameSections.SerchingDialog, "state_serching");
            timer1.Stop();
        }

        /// <summary>Arms the sleeping-disk timer from the worker thread.</summary>
        protected void SetTimerThread()
        {
            timer_tick = false;
            Invoke(new MethodInvoker(setTimer));
        }

        protected void ClearTimerThread()
        {
            Invoke(new MethodInvoker(clearTimer));
        }

        /// <summary>A close while the work runs becomes a cancel; the work closes the dialog.</summary>
        protected virtual void WorkingDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (backgroundWorker1.IsBusy)
            {
                button1.PerformClick();
                e.Cancel = true;
            }
        }

        private void WorkingDialog_Load(object sender, EventArgs e)
        {
            CfgGetName();
        }

        /// <summary>
        /// Shown is raised once per form, so every showing starts the work from here. Mono keeps
        /// what a BeginInvoke'd call throws to itself, so an error of the start is handed on as
        /// the UI thread's unhandled exception, as a Shown handler's would be.
        /// </summary>
        private void WorkingDialog_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                BeginInvoke(new MethodInvoker(delegate
                {
                    try
                    {
                        // The work reports back to this dialog's thread (Mono: see UIThreadContext).
                        UIThreadContext.Install();
                        WorkingDialog_Shown(this, EventArgs.Empty);
                    }
                    catch (Exception ex)
                    {
                        Application.OnThreadException(ex);
                    }
                }));
            }
        }

        /// <summary>
        /// Mono gives the windows a modal dialog disabled back only in OnFormClosed, which a dialog
        /// disposed while shown never reaches (the reading dialog at the end of a TWAIN transfer,
        /// whose close is refused): it is raised here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && Modal)
            {
                OnFormClosed(new FormClosedEventArgs(CloseReason.None));
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.backgroundWorker1 = new BackgroundWorker();
            this.timer1 = new Timer();
            this.label1 = new Label();
            this.button1 = new Button();
            this.progressBar1 = new ProgressBar();
            this.pictureBox1 = new PictureBox();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(this.DowWork);
            this.backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.RunWorkerCompleted);
            this.backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChanged);
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // pictureBox1: the dialog's picture (blank)
            this.pictureBox1.Location = new Point(12, 12);
            this.pictureBox1.Size = new Size(48, 48);
            this.label1.Location = new Point(72, 16);
            this.label1.Size = new Size(328, 30);
            this.progressBar1.Location = new Point(72, 56);
            this.progressBar1.Size = new Size(328, 20);
            this.button1.Location = new Point(300, 104);
            this.button1.Size = new Size(100, 26);
            this.button1.Click += new EventHandler(this.button1_Click);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.button1);
            this.SetDialogLayout(412, 145);
            this.Load += new EventHandler(this.WorkingDialog_Load);
            this.VisibleChanged += new EventHandler(this.WorkingDialog_VisibleChanged);
            this.FormClosing += new FormClosingEventHandler(this.WorkingDialog_FormClosing);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
