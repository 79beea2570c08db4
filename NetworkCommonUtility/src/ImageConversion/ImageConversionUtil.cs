/*
 * Drives a native image-conversion library. The constructor initialises it with a log file path,
 * FileConvert turns one source image file into a PDF or into the format it already has, and
 * Dispose shuts the library down. Paths are passed as bytes in the current ANSI code page. Every
 * nonzero native result becomes an exception carrying the paths and options used, so a failed
 * conversion never returns normally; the intended order is create, call FileConvert as often as
 * needed, then dispose.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using NetworkCommonUtility.Exceptions;

namespace NetworkCommonUtility.ImageConversion
{
    /// <summary>
    /// 画像変換クラスです。
    /// </summary>
    public class ImageConversionUtil : IDisposable
    {
        #region "DLLファンクション"

        /// <summary>
        /// 画像処理を初期化します。
        /// 
        /// 画像処理を初期化します。画像処理DLLの場所を受取り、
        /// アプリケーションで画像処理を利用できるよう、画像処理DLLを初期化します。
        /// 画像処理DLL初期化に応じて、デバイスDLLの確認、イベントスレッドの開始も行います。
        /// 戻り値がOKなら画像処理DLLは利用できます。
        /// </summary>
        /// <param name="logFile"></param>
        /// <returns>戻り値は下記表の通りです。</returns>
        ///               ------------------------
        ///                      戻り値｜説明
        ///               ------------------------
        ///                          0  ｜  正常に終了しました。
        ///                         -1  ｜ 画像処理DLLが利用できます
        ///                         
        [DllImport("FioDll.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static private extern int DVAPI_Init(byte[] logFile);

        /// <summary>
        /// 画像処理を終了します。
        /// 
        /// 画像処理を終了します。画像処理が利用している全てのデータを開放し、スレッドを終了します。
        /// </summary>
        [DllImport("FioDll.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static private extern void DVAPI_Exit();

        /// <summary>
        /// 画像ファイルの変換を行います。
        /// </summary>
        /// <param name="Src"></param>
        /// <param name="Dst"></param>
        /// <param name="Format"></param>
        /// <param name="ClrComp"></param>
        /// <param name="MonoComp"></param>
        /// <param name="JQuality"></param>
        /// <param name="SeqFname"></param>
        /// <returns></returns>
        [DllImport("FioDll.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static private extern int DVAPI_FioCnvFile(byte[] Src, byte[] Dst, int Format, int ClrComp, int MonoComp, int JQuality, int SeqFname);

        /// <summary>
        /// 画像ファイルの情報を取得を行います。
        /// </summary>
        /// <param name="lpszSrc"></param>
        /// <param name="lpdwFormat"></param>
        /// <param name="lpdwPgNums"></param>
        /// <returns></returns>
        [DllImport("FioDll.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static private extern int DVAPI_FioGetFileInfo(byte[] lpszSrc, ref int lpdwFormat, ref int lpdwPgNums);

        #endregion

        #region "コンストラクタ"

        /// <summary>
        /// コンストラクタです。
        /// 
        /// コンストラクタです。
        /// 0以外の場合は異常の場合です。
        /// </summary>
        public ImageConversionUtil(string logFile)
        {
            // Encoding.Default is the ANSI code page, so characters outside it do not reach the
            // library intact.
            byte[] logFilePath = Encoding.Default.GetBytes(logFile + "\0");
            int retInfo = DVAPI_Init(logFilePath);
            // Any nonzero result aborts construction, so an instance exists only after DVAPI_Init
            // has succeeded.
            if (retInfo != 0)
            {
                throw new NcuUserException("画像処理クラスの初期化に失敗しました。");
            }
        }

        #endregion
        #region "プロセス"

        /// <summary>
        /// 画像変換の処理を行います。
        /// </summary>
        /// <param name="srcFile">取込パス</param>
        /// <param name="dstFile">出力パス</param>
        /// <param name="isFormatPdf">PDF変換かどうか</param>
        /// <param name="isSinglePage">シングルページかどうか</param>
        public void FileConvert(string srcFile, string dstFile, bool isFormatPdf, bool isSinglePage)
        {
            // These are the format and file-naming codes the library receives. FMT_PDF is sent as
            // is, while FMT_AS_ORIG is only the starting value that the non-PDF branch hands by
            // ref to DVAPI_FioGetFileInfo to receive the source file's own format.
            const int FMT_PDF = 8;
            const int FMT_AS_ORIG = 9;

            const int FNAME_SEQNUM = 0;
            const int FNAME_ANSLIST = 1;

            //-ASグレー7
            //-ASモノクロ8
            //-ASカラー9

            // カラー変換モード(0:24bitカラー, 8:256 Grayscale, 16:16 Color(NotSupport), 4096:4096 Color(NotSupport))
            int intColor = 8;

            // モノクロ変換モード(0:1Bit モノクロ, 8:256 Grayscale, 16:16 Color(NotSupport), 4096:4096 Color(NotSupport))
            int intMono = 6;

            // JPEG品質 (0:低品質・小サイズ， 1:通常， 2:高品質・大サイズ)
            int intQuality = 2;

            // ファイル名連番方式(0:連番方式, 1:A-Z方式)
            int fNameMethod = FNAME_SEQNUM;

            byte[] sourcePath = Encoding.Default.GetBytes(srcFile + "\0");
            byte[] destPath = Encoding.Default.GetBytes(dstFile + "\0");
            int fileFormat = FMT_AS_ORIG;
            int retCode = 0;

            // For PDF output the source format is never queried; otherwise the file's own format
            // is read so that the output keeps it.
            if (isFormatPdf)
            {
                fileFormat = FMT_PDF;
            }
            else
            {
                int pgNum = 0;
                retCode = DVAPI_FioGetFileInfo(sourcePath, ref fileFormat, ref pgNum);
                // This failure message names only the input file; the return code from
                // DVAPI_FioGetFileInfo is not included.
                if (retCode != 0)
                {
                    StringBuilder sb = new StringBuilder("Get File Format failed.");
                    sb.Append(Environment.NewLine);
                    sb.Append(">>Input：");
                    sb.Append(srcFile);
                    throw new Exception(sb.ToString());
                }
            }

            // A single-page request switches output naming from the sequence method (0) to the A-Z
            // method (1), per the codes listed above.
            if (isSinglePage)
            {
                fNameMethod = FNAME_ANSLIST;
            }

            // Colour mode 8, mono mode 6 and JPEG quality 2 are the same on every call; only the
            // format and the naming method vary with the arguments.
            retCode = DVAPI_FioCnvFile(sourcePath, destPath, fileFormat, intColor, intMono, intQuality, fNameMethod);
            if (retCode != 0)
            {
                // The message records every input to the call plus the return code, since this
                // exception is the only report of what failed.
                StringBuilder sb = new StringBuilder("Image File convert failed.");
                sb.Append(Environment.NewLine);
                sb.Append(">>Input：");
                sb.Append(srcFile);
                sb.Append(Environment.NewLine);
                sb.Append(">>Output：");
                sb.Append(dstFile);
                sb.Append(Environment.NewLine);
                sb.Append(">>Convert PDF?：");
                sb.Append(isFormatPdf.ToString());
                sb.Append(Environment.NewLine);
                sb.Append(">>Single Page?：");
                sb.Append(isSinglePage.ToString());
                sb.Append(Environment.NewLine);
                sb.Append(">>Return Code：");
                sb.Append(retCode.ToString());

                throw new Exception(sb.ToString());
            }
        }

        #endregion

        #region IDisposable メンバ

        /// <summary>
        /// デストラクタ。
        /// 画像処理DLLを終了します。
        /// </summary>
        void IDisposable.Dispose()
        {
            // Dispose is an explicit interface member, so it is reached only through IDisposable,
            // for example with a using block. The class has no finalizer, so DVAPI_Exit is never
            // called if Dispose is skipped.
            DVAPI_Exit();
        }

        #endregion
    }
}
