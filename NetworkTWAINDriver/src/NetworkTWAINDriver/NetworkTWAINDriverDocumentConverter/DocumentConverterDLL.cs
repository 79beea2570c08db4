/*
 * Wraps a native imaging library that opens scanned documents, counts their pages and renders a
 * page as a DIB in global memory. Each outcome becomes an integer error code. The constructor
 * initializes the library and disposing through IDisposable shuts it down, so every other call
 * belongs between the two. Pages are read either through a handle kept in the instance (FileOpen,
 * then the Handle methods, then FileClose) or by file name on each call. Conversion reads one page
 * into a global block, locks it, has Bitmap write a .bmp from the pointer, then unlocks and frees
 * the block.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace NetworkTWAINDriver
{
    namespace NetworkTWAINDriverDocumentConverter
    {
        //---------------------------------------------------
        //エラー定義
        //---------------------------------------------------
        public enum DOCMENT_ERROR_ID : int
        {
            /// <summary>
            /// Return codes of the conversion methods. 0 means success, -3 and -4 mark failure in
            /// the native read or in the bitmap writing, and -5 covers any exception not mapped to
            /// another code.
            /// </summary>
            ID_UNKNOWN_ERROR = -5,  /* 不明なエラー                                         */
            ID_BMPCONVERT_ERROR = -4,  /* BMPコンバートエラー                                  */
            ID_DIBCONVERT_ERROR = -3,  /* DIBコンバートエラー                                  */
            ID_GETPAGE_ERROR = -2,  /* ページ取得エラー                                     */
            ID_FINAM_ERROR = -1,  /* ファイル名不正                                       */
            ID_NO_ERROR = 0,      /* 正常終了                                             */
        };

        //---------------------------------------------------
        //ドキュメントコンバーターDLLクラス定義
        //---------------------------------------------------
        public class DocumentConverter : IDisposable
        {
            /// <summary>
            /// Native file handle shared by FileOpen, FileClose and the Handle methods. Zero, its
            /// initial value, means no file is open.
            /// </summary>
            IntPtr hFileHandle;

            //---------------------------------------------------
            //API定義
            //---------------------------------------------------
            [DllImport("kernel32.dll")]
            static extern IntPtr GlobalLock(IntPtr hMem);

            [DllImport("kernel32.dll")]
            static extern bool GlobalUnlock(IntPtr hMem);

            [DllImport("kernel32.dll")]
            static extern IntPtr GlobalFree(IntPtr hMem);

            /// <summary>
            /// Paths and the log file name reach the library as byte arrays from Encoding.Default,
            /// the system ANSI code page on .NET Framework.
            /// </summary>
            [DllImport("FioDll.dll", SetLastError = true, CharSet = CharSet.Auto)]
            static extern Int32 DVAPI_Init(byte[] lpszlogFile);

            [DllImport("FioDll.dll", SetLastError = true, CharSet = CharSet.Auto)]
            static extern void DVAPI_Exit();
            
            [DllImport("FioDll.dll", SetLastError = true, CharSet = CharSet.Auto)]
            static extern Int32 DVAPI_FioReadDibToFile(byte[] lpszSrc, byte[] lpszDst,UInt32 dwPgNo, ref UInt32 lpdwPgNums);

            [DllImport("FioDll.dll", SetLastError = true, CharSet = CharSet.Auto)]
            static extern Int32 DVAPI_FioGetPageNums(byte[] lpszSrc, ref UInt32 lpdwPgNums);

            [DllImport("FioDll.dll", SetLastError = true, CharSet = CharSet.Auto)]
            static extern Int32 DVAPI_FioReadDibToMem(byte[] lpszSrc, Int32 dwPgNo, ref UInt32 lpdwPgNums, ref IntPtr phDibMem);

            [DllImport("FioDll.dll", SetLastError = true, CharSet = CharSet.Auto)]
            static extern UInt32 DVAPI_FioOpenFile(byte[] lpszSrc,ref IntPtr lphFile,ref UInt32 lpdwPgNums);
            
            [DllImport("FioDll.dll", SetLastError = true, CharSet = CharSet.Auto)]
            static extern UInt32 DVAPI_FioCloseFile(IntPtr hFile);

            [DllImport("FioDll.dll", SetLastError = true, CharSet = CharSet.Auto)]
            static extern UInt32 DVAPI_FioReadDibToMemByHandle(IntPtr hFile,Int32 dwPgNo, ref UInt32 lpdwPgNums, ref IntPtr phDibMem);

            [DllImport("FioDll.dll", SetLastError = true, CharSet = CharSet.Auto)]
            static extern UInt32 DVAPI_FioGetPageNumsByHandle(IntPtr hFile, ref UInt32 lpdwPgNums);
            
            //---------------------------------------------------
            //コンストラクタ
            //---------------------------------------------------
            public DocumentConverter(string logFile)
            {
                //文字列(utf-16)→配列(ANSI)
                byte[] log_bytes = Encoding.Default.GetBytes(logFile + "\0");
                //---------------------------------------------------
                //  初期化 ﾌｧｴｲﾙ、フォルダ等の確認を行って
                //         いないため、事前に行う事
                int ret = DVAPI_Init(log_bytes);
                // Any nonzero init result throws with the code in the message, so no instance
                // exists without a successfully initialized library.
                if (ret != (int)DOCMENT_ERROR_ID.ID_NO_ERROR)
                {
                    throw (new Exception("初期化失敗:" + ret.ToString()));
                }
            }
            //---------------------------------------------------
            //ファイルオープン
            //---------------------------------------------------
            public void FileOpen(string srcFile)
            {
                UInt32 PageNum = 0;
                byte[] src_bytes = Encoding.Default.GetBytes(srcFile + "\0");
                // A file is opened only when no handle is held, so a second FileOpen without
                // FileClose keeps the first file. A file that cannot be opened throws with the
                // library's code, as the constructor does.
                if (this.hFileHandle == IntPtr.Zero)
                {
                    UInt32 ret = DVAPI_FioOpenFile(src_bytes, ref this.hFileHandle,ref PageNum);
                    if (ret != (UInt32)DOCMENT_ERROR_ID.ID_NO_ERROR)
                    {
                        throw (new Exception("ファイルオープン失敗:" + ret.ToString()));
                    }
                }
            }
            //---------------------------------------------------
            //ファイルクローズ
            //---------------------------------------------------
            public void FileClose()
            {
                DVAPI_FioCloseFile(this.hFileHandle);
                // Resetting to zero lets the next FileOpen open another file.
                this.hFileHandle = IntPtr.Zero;
            }
            //---------------------------------------------------
            //セットされたファイルのページ数取得
            //---------------------------------------------------
            public UInt32 FioGetPageNumsHandle()
            {
                UInt32 ret = 0;
                UInt32 PageNum = 0;
                ret = DVAPI_FioGetPageNumsByHandle(this.hFileHandle, ref PageNum);
                // Any failure is reported as 0 pages, which the conversion methods treat as an
                // error.
                if (ret != (int)DOCMENT_ERROR_ID.ID_NO_ERROR)
                {
                    PageNum = 0;
                }
                return PageNum;
            }
            //---------------------------------------------------
            //ファイルのページ数取得
            //---------------------------------------------------
            public UInt32 FioGetPageNums(string srcFile)
            {
                int ret = 0;
                UInt32 PageNum = 0;
                byte[] src_bytes = Encoding.Default.GetBytes(srcFile + "\0");
                ret = DVAPI_FioGetPageNums(src_bytes, ref PageNum);
                // As with the handle version, a failing native call is reported as 0 pages.
                if (ret != (int)DOCMENT_ERROR_ID.ID_NO_ERROR)
                {
                    PageNum = 0;
                }
                return PageNum;
            }
            //---------------------------------------------------
            //セットされたファイルを、BMP形式に変換し出力する
            //---------------------------------------------------
            public unsafe int FileConvertToBMPHandle(string dstFile,Int32 pgNo,UInt32 MaxPage)
            {
                int ret = 0;
                // A MaxPage of 0 asks for the count to be read from the open file. Because PageNum
                // is unsigned, the <= 0 tests only match 0.
                UInt32 PageNum = MaxPage;
                try
                {
                    //ページ数がからの場合、ﾌｧｲﾙ情報よりページ取得
                    if (PageNum <= 0)
                    {
                        PageNum = FioGetPageNumsHandle();
                    }
                    if (PageNum <= 0)
                    {
                        // ret is still 0 when this throws, so the outer catch reports
                        // ID_UNKNOWN_ERROR (-5) for a zero page count.
                        throw (new Exception("ページ取得ｴﾗｰ"));
                    }
                    IntPtr hDibMem = IntPtr.Zero;
                    IntPtr pDibMem = IntPtr.Zero;
                    // On success the native call stores a global memory handle holding the page's
                    // DIB in hDibMem; this method then owns that block and frees it in the finally
                    // below.
                    ret = (int)DVAPI_FioReadDibToMemByHandle(this.hFileHandle, pgNo, ref PageNum, ref hDibMem);
                    if (ret != (int)DOCMENT_ERROR_ID.ID_NO_ERROR)
                    {
                        Exception ex = new Exception("DIBコンバート失敗"+ret.ToString());
                        // ret is set before throwing so the outer catch keeps -3 instead of
                        // replacing it with -5.
                        ret = (int)DOCMENT_ERROR_ID.ID_DIBCONVERT_ERROR;
                        throw (ex);
                    }
                    try
                    {
                        // GlobalLock yields the pointer whose DIB layout Bitmap reads. Any
                        // exception while writing, including Bitmap's size and overflow checks,
                        // becomes -4.
                        pDibMem = GlobalLock(hDibMem);
                        Bitmap.ConvertDIBMemtoBMPFile(pDibMem, dstFile);
                    }
                    catch (Exception ex)
                    {
                        ret = (int)DOCMENT_ERROR_ID.ID_BMPCONVERT_ERROR;
                        throw (ex);
                    }
                    finally
                    {
                        // Runs after both success and failure of the conversion, and is reached
                        // only once the native read has produced a block.
                        GlobalUnlock(hDibMem);
                        GlobalFree(hDibMem);
                    }
                }
                catch
                {
                    // The exception is swallowed and callers see only the code. Trace: a nonzero
                    // native result gives -3, a Bitmap exception gives -4, and a zero page count
                    // leaves ret at 0, which becomes -5.
                    if (ret == (int)DOCMENT_ERROR_ID.ID_NO_ERROR)
                    {
                        ret = (int)DOCMENT_ERROR_ID.ID_UNKNOWN_ERROR;
                    }
                }
                // 0 here means the .bmp file was written.
                return ret;
            }
            //---------------------------------------------------
            //ファイルを、BMP形式に変換し出力する
            //---------------------------------------------------
            public unsafe int FileConvertToBMP(string srcFile,string dstFile,Int32 pgNo,UInt32 MaxPage)
            {
                int ret = 0;
                UInt32 PageNum = MaxPage;
                try
                {
                    //ページ数がからの場合、ﾌｧｲﾙ情報よりページ取得
                    if (PageNum <= 0)
                    {
                        // If this reports 0 pages, the method ends with -5 before the file name
                        // checks below run.
                        PageNum = FioGetPageNums(srcFile);
                    }
                    if (PageNum <= 0)
                    {
                        throw (new Exception("ページ取得ｴﾗｰ"));
                    }
                    //文字列(utf-16)→配列(ANSI)
                    byte[] src_bytes = Encoding.Default.GetBytes(srcFile);
                    if (src_bytes == null)
                    {
                        ret = (int)DOCMENT_ERROR_ID.ID_FINAM_ERROR;
                        throw (new Exception("ﾌｧｲﾙ名不正"));
                    }
                    // An empty name reaches this check only when MaxPage is nonzero, and then
                    // returns ID_FINAM_ERROR (-1).
                    if (src_bytes.Length <= 0)
                    {
                        ret = (int)DOCMENT_ERROR_ID.ID_FINAM_ERROR;
                        throw (new Exception("ﾌｧｲﾙ名不正"));
                    }
                    IntPtr hDibMem = IntPtr.Zero;
                    IntPtr pDibMem = IntPtr.Zero;
                    // Same ownership as the handle path: once this succeeds, hDibMem is freed in
                    // the finally below.
                    ret = DVAPI_FioReadDibToMem(Encoding.Default.GetBytes(srcFile + "\0"), pgNo,ref PageNum, ref hDibMem);
                    if (ret != (int)DOCMENT_ERROR_ID.ID_NO_ERROR)
                    {
                        Exception ex = new Exception("DIBコンバート失敗" + ret.ToString());
                        ret = (int)DOCMENT_ERROR_ID.ID_DIBCONVERT_ERROR;
                        throw (ex);
                    }
                    try
                    {
                        pDibMem = GlobalLock(hDibMem);
                        Bitmap.ConvertDIBMemtoBMPFile(pDibMem, dstFile);
                    }
                    catch(Exception ex){
                        ret = (int)DOCMENT_ERROR_ID.ID_BMPCONVERT_ERROR;
                        throw (ex);
                    }
                    finally
                    {
                        GlobalUnlock(hDibMem);
                        GlobalFree(hDibMem);
                    }
                }
                catch
                {
                    // Codes set before a throw (-1, -3, -4) survive; everything else becomes -5.
                    if (ret == (int)DOCMENT_ERROR_ID.ID_NO_ERROR)
                    {
                        ret = (int)DOCMENT_ERROR_ID.ID_UNKNOWN_ERROR;
                    }
                }
                return ret;
            }
            //---------------------------------------------------
            //デストラクタ
            //---------------------------------------------------
            public void Diporse()
            {
            }

            /// <summary>
            /// Only this explicit interface method shuts the library down, so it runs when the
            /// object is disposed through IDisposable, such as at the end of a using block.
            /// </summary>
            void IDisposable.Dispose()
            {
                DVAPI_Exit();
            }
        }
    }
}
