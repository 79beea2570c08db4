/*
 * Runs the driver's dialog on its own thread and lets the calling application drive it through
 * four calls that share static state. Ntd_StartUI starts UIMain and blocks on the wait event until
 * the start has been accepted or refused, and it returns the dialog's window handle only when
 * UIView was set. Ntd_GetImageData and Ntd_TerminateImageData post messages to that handle and
 * coordinate through the shared WaitSignal. Ntd_TerminateUI posts a close request and blocks until
 * UIMain has cleaned up. Because every field is static, all instances share one dialog.
 */
using System;
using System.Runtime.CompilerServices;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using NetworkTWAINDriver.Classes;

namespace NetworkTWAINDriver.NetworkTWAINDriverUserInterface
{
    public class NetworkTWAINDriverUI
    {
        // Classメンバ定義
        private static IntPtr MainWindowHandle = IntPtr.Zero;      //!< 本ドライバのメインウィンドウハンドル
        /// <summary>
        /// Message-loop identifier from the caller, stored as an IntPtr; UIMain gives it to the
        /// dialog and uses it to look up the calling application's window object for placing and
        /// owning the dialog.
        /// </summary>
        private static IntPtr rootpid          = IntPtr.Zero;      //!< 呼び出し元のプロセスハンドル
        private static Thread uithread = null;                     //!< 本ドライバのUIスレッド

        /// <summary>
        /// True from the moment UIMain accepts the start until Ntd_TerminateUI runs; while it is
        /// false the other entry points do nothing and return 0. UIMain never clears it.
        /// </summary>
        private static bool UIView             = false;            //!< UI表示制御フラグ
        /// <summary>
        /// Handshake between the caller's thread and the UI thread: set once the start outcome is
        /// known and again when UIMain finishes, so both Ntd_StartUI and Ntd_TerminateUI can block
        /// on it.
        /// </summary>
        private static ManualResetEvent wait   = null;             //!< スレッド制御用

        /// <summary>
        /// NetworkTWAINDriverUIクラスのデストラクタ
        /// </summary>
        ~NetworkTWAINDriverUI()
        { }

        /// <summary>
        /// NTD用UIスレッドの開始を行う。
        /// </summary>
        /// <param name="DsMsgloopId">親アプリのTwainメインハンドル</param>
        /// <param name="UIAppear">UIを表示するかしないかの判別を行う。</param>
        /// <param name="hParent">親アプリのハンドル<</param>
        /// <returns>UI表示成否判定：表示は、１表示しない場合は、０が返る。        
        /// </returns>
        public IntPtr Ntd_StartUI(uint DsMsgloopID, bool UIAppear, uint hParent)
        {

            //!< 初期値の設定
            IntPtr ret = IntPtr.Zero;

            // A second start while the dialog is up returns IntPtr.Zero without creating another
            // thread.
            if (UIView == false)
            {
                // The event must be unsignalled before the thread starts, or the wait below would
                // return at once.
                if (wait == null)
                {
                    wait = new ManualResetEvent(false);
                }
                else
                {
                    wait.Reset();  
                }
                
                rootpid = new IntPtr(DsMsgloopID);
                uithread = new Thread(UIMain);
                // The parent window handle travels as the thread argument; UIMain stores it as the
                // dialog's ParentHandle.
                uithread.Start(new IntPtr(hParent));

                WaitHandle[] waits = new WaitHandle[1];
                waits[0] = wait;
                // Timeout -1 waits without limit; UIMain sets the event on every path, including
                // the early return and the finally block.
                WaitHandle.WaitAll(waits, -1, true);

                // UIView is still false when ExistNtd reported true or an exception came first, so
                // the caller then gets IntPtr.Zero.
                if (UIView == true)
                {
                    ret = MainWindowHandle;
                }
            }
            return ret;
        }

        /// <summary>
        /// UIスレッド処理を行う。
        /// </summary>
        /// <param name="param">親アプリのウィンドウハンドル</param>
        /// <history>
        /// 2016/01/25 005694 TWAIN、PDF出力パスパラメタ追加対応
        /// </history>
        static private void UIMain(object param)
        {
            string exePath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // The log settings file is looked up beside this assembly, not in the working
            // directory.
            string logxml  = exePath + "\\" + "NtdLogSetting.xml";

            MainMenu m = new MainMenu();

            bool ret = false;
            if (param == null)
            {
                MessageBox.Show("NULL");
            }
            try
            {
                // Configファイルから環境依存情報を読み取る
                // Configファイルのパスは「実行してるexeのいるディレクトリ＋”\NtdLogSetting.xml”で作られる
                ret = LogUtil.InitLogs(logxml);
                // When the log settings cannot be loaded, the throw below goes straight to catch
                // and finally, so the wait is set with UIView false and Ntd_StartUI returns zero.
                if (ret == false)
                {
                    throw new Exception("[NetworkTWAINDriverUI]No Exist Setting File or Fatal File");
                }
                LogUtil.PutInfoLog("[NetworkTWAINDriverUI] TWAIN START");
                CabinetData.Instance().ExecType = EXECTYPE.EXECTYPE_VIATWAIN;

                // 生成中親アプリの情報やコールバックをＵＩに渡す
                // (この情報で親アプリがTwainのコントローラ（ＵＩに対してリクエストするモノ）であることがわかる。）
                LogUtil.PutInfoLog("[NetworkTWAINDriverUI]1");
                m.ParentHandle = (IntPtr)param;
                LogUtil.PutInfoLog("[NetworkTWAINDriverUI]2");
                m.RoopHandle   = rootpid;
                LogUtil.PutInfoLog("[NetworkTWAINDriverUI]3");

                // When ExistNtd returns true the dialog is not shown: the wait is released with
                // UIView still false, and the finally block still disposes the form and clears the
                // cabinet data.
                if (m.ExistNtd() == false)
                {
                    LogUtil.PutInfoLog("[NetworkTWAINDriverUI]4");
                    UIView = true;
                    LogUtil.PutInfoLog("[NetworkTWAINDriverUI]5");
                    // Reading Handle creates the form's window on this thread, so messages posted
                    // to it before ShowDialog stay queued until the dialog's message loop runs.
                    MainWindowHandle = m.Handle;
                    LogUtil.PutInfoLog("[NetworkTWAINDriverUI]6");
                }
                else
                {
                    LogUtil.PutInfoLog("[NetworkTWAINDriverUI]7");
                    wait.Set();
                    return;
                }
                LogUtil.PutInfoLog("[NetworkTWAINDriverUI]8");
                // Released only after MainWindowHandle is stored, so Ntd_StartUI never returns a
                // handle that is still zero.
                wait.Set();
                LogUtil.PutInfoLog("[NetworkTWAINDriverUI]9");

                // 親ウィンドウ中心に表示させる（ロケーション設定）
                m.StartPosition = FormStartPosition.Manual;
                // Centres over the calling application's window: X = left + (app width - dialog
                // width) / 2, so an app at X 100 that is 800 wide, with a 400-wide dialog, gives
                // 300. Y is computed the same way.
                Point twainApppoint = CabinetData.Instance().GetTwainAppObject(rootpid).Location;
                Size twainAppsize = CabinetData.Instance().GetTwainAppObject(rootpid).Size;
               
                // Twainドキュメントのスキャンパラメタ設定でNtdのUI表示位置が指定済みの場合をとりあえずありえない場合として扱う
                int madePosX = twainApppoint.X + (twainAppsize.Width - m.Size.Width) / 2;
                //PosXのマイナス値は認めない（マイナスになりそうな場合は、一旦デフォルト値に力技で変更する）,画面端５ピクセルはギズギズすると表示できないので、同じく力技で対応(とりあえずの暫定対策)
                if (madePosX <= 5)
                {
                    // A result of 5 or less, including a negative one from a narrow app window,
                    // falls back to centring on the primary working area; for example, a width of
                    // 1920 with a 400-wide dialog gives 760.
                    int x = Screen.PrimaryScreen.WorkingArea.Width;
                    madePosX = (x - m.Width) / 2;
                }

                int madePosY = twainApppoint.Y + (twainAppsize.Height - m.Size.Height) / 2;
                //PosYのマイナス値は認めない（マイナスになりそうな場合は、一旦デフォルト値に力技で変更する）,画面端５ピクセルはギズギズすると表示できないので、同じく力技で対応(とりあえずの暫定対策)
                if (madePosY <= 5)
                {
                    // Same fallback for the vertical position, using the working area's height.
                    int y = Screen.PrimaryScreen.WorkingArea.Height;
                    madePosY = (y - m.Height) / 2;
                }            
                
                m.Location = new System.Drawing.Point(madePosX, madePosY);

                // UIを表示する
                LogUtil.PutInfoLog("[NetworkTWAINDriverUI] UI Start");
                // Blocks this thread until the dialog closes, with the calling application's
                // window object as owner; only after that does the finally block release a waiting
                // Ntd_TerminateUI.
                m.ShowDialog(CabinetData.Instance().GetTwainAppObject(rootpid));
                LogUtil.PutInfoLog("[NetworkTWAINDriverUI] UI End");
            }
            // 実行中の例外を無視して続行する。
            catch (Exception e)
            {
                // Failures are logged and swallowed, so the finally block always runs and releases
                // any waiting caller.
                LogUtil.PutFatalLog("[NetworkTWAINDriverUI] EXCEPTION ERR");
                LogUtil.PutFatalLog(e);
                LogUtil.PutFatalLog(e.StackTrace);
                LogUtil.PutFatalLog(e.Source);
            }
            finally
            {
                LogUtil.PutInfoLog("[NetworkTWAINDriverUI] TWAIN FINISH");
                LogUtil.ExitLog();

                // Cleared on every exit path, so the next start begins with empty shared data.
                CabinetData.Instance().ClearData();

                m.Dispose();
                m = null;
                // Zeroed after the form is disposed; UIView stays true until Ntd_TerminateUI
                // clears it.
                MainWindowHandle = IntPtr.Zero;
                if (wait != null)
                {
                    // This second signal, after the one sent when the start was accepted, releases
                    // Ntd_TerminateUI, which resets the event before waiting on it.
                    wait.Set();
                }                
            }
        }

        /// <summary>
        /// 受領開始API
        /// </summary>
        /// <param name="lpFmObj">ファイル格納ＨＤＤのパス文字列</param>
        /// <returns>1==成功,0==実行されなかった</returns>
        /// <history>
        /// 2012/12/27 No.20110324-01 関数に渡す文字バッファ内のヌルコード以降の文字削除対応
        /// </history>
        public int Ntd_GetImageData(string lpFmObj)
        {
            int ret = 0;
            LogUtil.PutInfoLog("[NetworkTWAINDriverUI] Ntd_GetImageData lpFmObj=" + lpFmObj);
            try
            {
                // No.20110324-01
                // 引数で取得したパスの終端が正しくない場合があるので、修正する
                byte[] temp = Encoding.Unicode.GetBytes(lpFmObj);
                // The argument's UTF-16 bytes are decoded again with the system default code page,
                // and the result is cut at the first NUL; for example, C:\scan followed by NUL and
                // leftover characters becomes C:\scan.
                lpFmObj = Encoding.Default.GetString(temp);
                int pos = lpFmObj.IndexOf("\0", 0);
                if (pos >= 0)
                {
                    lpFmObj = lpFmObj.Substring(0, pos);
                }

                // GetFullPath resolves a relative path against the current directory and throws on
                // an invalid path; that exception is logged and the method returns 0.
                lpFmObj = Path.GetFullPath(lpFmObj);
                LogUtil.PutInfoLog("[NetworkTWAINDriverUI] Ntd_GetImageData lpFmObj=" + lpFmObj);

                if (UIView == true)
                {
                    if (CabinetData.Instance().WaitSignal != null)
                    {
                        // Setting WaitSignal releases a caller blocked in Ntd_TerminateImageData;
                        // LocalFilePath is stored only when that signal exists.
                        CabinetData.Instance().WaitSignal.Set();
                        CabinetData.Instance().LocalFilePath = lpFmObj;
                    }

                    // Message 1025 carries no parameters; the path is left in
                    // CabinetData.LocalFilePath rather than in the message.
                    TWAINMessage.WINAPI_PostMessage(MainWindowHandle, (int)TWAINMessage.TWAIN_WM_MESSAGE.TWM_GETIMAGEDATA, IntPtr.Zero, IntPtr.Zero);
                    ret = 1;
                }
            }
            // 実行中の例外を無視して続行する。
            catch (Exception e)
            {
                LogUtil.PutFatalLog("[NetworkTWAINDriverUI] Ntd_GetImageData EXCEPTION ERR");
                LogUtil.PutFatalLog(e);
            }
            LogUtil.PutInfoLog("[NetworkTWAINDriverUI] Ntd_GetImageData FINISH ret=" + ret.ToString());
            return ret;
        }

        /// <summary>
        /// 受領終了API
        /// </summary>
        /// <param name="errcode">エラーコード</param>
        /// <returns></returns>
        public int Ntd_TerminateImageData(int errcode)
        {
            int ret = 0;
            LogUtil.PutInfoLog("[NetworkTWAINDriverUI] Ntd_TerminateImageData START errcode=" + errcode.ToString());

            if (UIView == true)
            {
                // WaitSignal is created on first use and otherwise reset, so this call blocks
                // until a later Set even if an earlier call left it signalled.
                if (CabinetData.Instance().WaitSignal == null)
                {
                    CabinetData.Instance().WaitSignal = new ManualResetEvent(false);
                    LogUtil.PutInfoLog("[NetworkTWAINDriverUI] Ntd_TerminateImageData -> Signa:Create");
                }
                else
                {
                    CabinetData.Instance().WaitSignal.Reset();
                    LogUtil.PutInfoLog("[NetworkTWAINDriverUI] Ntd_TerminateImageData -> Signa:Reset");
                }

                LogUtil.PutInfoLog("[NetworkTWAINDriverUI] Ntd_TerminateImageData -> MGS:CANCEL");
                // The error code goes out as the message's wParam.
                TWAINMessage.WINAPI_PostMessage(MainWindowHandle, (int)TWAINMessage.TWAIN_WM_MESSAGE.TWM_TERMINATEIMAGEDATA, new IntPtr(errcode), IntPtr.Zero);
                WaitHandle[] waits = new WaitHandle[1];
                waits[0] = CabinetData.Instance().WaitSignal;
                // Waits without limit; in this class the signal is set by Ntd_GetImageData or
                // Ntd_TerminateUI.
                WaitHandle.WaitAll(waits, -1, true);
                ret = 1;
            }
            LogUtil.PutInfoLog("[NetworkTWAINDriverUI] Ntd_TerminateImageData FINISH ret=" + ret.ToString());
            return ret;
        }

        /// <summary>
        /// UI閉じるAPI
        /// </summary>
        /// <param name="tnmode">閉じる時の終了モード</param>
        /// <returns>TRUE ＝ 成功 FALSE ＝ 失敗</returns>
        /// <history>
        /// 005694  2016/01/25 TWAIN、PDF出力パスパラメタ追加対応
        /// </history>
        public int Ntd_TerminateUI(int tnmode)
        {
            int ret = 0;
            LogUtil.PutInfoLog("[NetworkTWAINDriverUI] Ntd_TerminateUI START tnmode=" + tnmode.ToString());
            if (UIView == true)
            {
                // Releases any thread still blocked in Ntd_TerminateImageData before asking the
                // dialog to close.
                if (CabinetData.Instance().WaitSignal != null)
                {
                    CabinetData.Instance().WaitSignal.Set();
                }

                // The event is reset before the close is asked for, so UIMain's final signal is
                // never erased; a dialog that has already closed (its handle zeroed before that
                // signal) is not waited for.
                if (wait == null)
                {
                    wait = new ManualResetEvent(false);
                }
                else
                {
                    wait.Reset();
                }
                if (MainWindowHandle != IntPtr.Zero)
                {
                    // Posts message 1026 with the termination mode as wParam.
                    TWAINMessage.WINAPI_PostMessage(MainWindowHandle, (int)TWAINMessage.TWAIN_WM_MESSAGE.TWM_TERMINATEUI, new IntPtr(tnmode), IntPtr.Zero);
                    WaitHandle[] waits = new WaitHandle[1];
                    waits[0] = wait;
                    // Blocks until UIMain's finally block sets the event after the dialog has
                    // closed and the form is disposed.
                    WaitHandle.WaitAll(waits, -1, true);
                }
                if (wait != null)
                {
                    // Closed and dropped here, so the next Ntd_StartUI creates a fresh event.
                    wait.Close();
                    wait = null;
                }
                ret = 1;
            }
            // Cleared even when no dialog was active, which lets Ntd_StartUI start again.
            UIView = false;
            return ret;
        }
    }


}
