/*
 * Calls a native discovery library to search the network for devices, check progress and cancel
 * the search. The public GetDeviceList copies the condition strings into fixed-size byte buffers
 * and hands them to the native GetDeviceList, together with the numeric settings and a
 * caller-supplied result pointer. PeekDevList and CancelDevList then work on that running search.
 * EditIps prepares address text for those buffers by validating each address and grouping the
 * addresses ten to a string. The size constants and the field order of the marshalled classes
 * mirror the native header and must stay in step with it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections;
using NetworkCommonUtility.Class;
using System.Net;

namespace NetworkCommonUtility.Device
{
    // ディスカバリー情報文字列長
    // 注: DLL の MONAPI.H で長さを定義しています。
    // 文字列長を変更する場合は、DLL には変更を入れませんので、他のファイルも併せて変更してください。
    public class DeviceUtil
    {

        /// <summary>
        /// Each constant sets the byte length of one fixed field the native side expects; changing
        /// one without the native header shifts every later field of the layout.
        /// </summary>
        private const int MONAPI_STRING_SIZE = 256;
        private const int MONAPI_MAX_DISPLAYSTRING_SIZE = 256;
        private const int MONAPI_PRODUCTNAME_SIZE = 256;
        private const int MONAPI_SYSTEMNAME_SIZE = 256;
        private const int MONAPI_LOCATION_SIZE = 256;
        private const int MONAPI_DESCRIPTION_SIZE = 256;
        private const int MONAPI_CONTACTNAME_SIZE = 256;
        private const int MONAPI_ADDRESS_SIZE = 64;
        private const int MONAPI_DOCNAME_SIZE = 256;
        private const int MONAPI_MACHINENAME_SIZE = 256;
        private const int MONAPI_ALERT_SIZE = 256;
        private const int MONAPI_FIRMWEARVERSION_SIZE = 128;
        private const int MONAPI_INTRAYNAME_SIZE = 128;
        private const int MONAPI_INTRAYPAPERTYPE_SIZE = 128;
        private const int MONAPI_OUTTRAYNAME_SIZE = 128;

        /// <summary>
        /// デバイスリスト取得したのディスカバリー情報構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        [Serializable]
        public class MONAPI_DiscoveryResult
        {
            /// <summary>
            /// Sequential layout marshals fields in declaration order, so reordering, adding or
            /// removing a field breaks the match with the native record.
            /// </summary>
            public Int32 nLorvolinMIB = default(Int32);
            public Int32 nPnam = default(Int32);
            public Int32 MakerCode = default(Int32);
            public Int32 sysObjMakerCode = default(Int32);
            public Int32 hrDevMakerCode = default(Int32);
            public Int32 JobCompNotice = default(Int32);
            /// <summary>
            /// ByValArray with SizeConst embeds a fixed-size array inline; the initialisers give
            /// managed code arrays of the same length, for example 64 bytes for each address.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MONAPI_ADDRESS_SIZE)]
            public Byte[] IPAddr = new Byte[MONAPI_ADDRESS_SIZE];
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MONAPI_MAX_DISPLAYSTRING_SIZE)]
            public Byte[] DeviceDescr = new Byte[MONAPI_MAX_DISPLAYSTRING_SIZE];
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MONAPI_MAX_DISPLAYSTRING_SIZE)]
            public Byte[] SysDescr = new Byte[MONAPI_MAX_DISPLAYSTRING_SIZE];
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MONAPI_MAX_DISPLAYSTRING_SIZE)]
            public Byte[] SysName = new Byte[MONAPI_MAX_DISPLAYSTRING_SIZE];
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MONAPI_MAX_DISPLAYSTRING_SIZE)]
            public Byte[] SysLocation = new Byte[MONAPI_MAX_DISPLAYSTRING_SIZE];
            public Int32 nScanChannelType = default(Int32);
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public Int32[] ScnChannelType = new Int32[32];
            /// <summary>
            /// Declared int rather than Int32, but the two are the same type, so the layout is
            /// unchanged.
            /// </summary>
            public int nFaxnChannelType = default(Int32);
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public Int32[] FaxChannelType = new Int32[32];
            public Int32 FaxTxResolution = default(Int32);
            public Int32 FaxTxPaperWidth = default(Int32);
            public Int32 NwTwainEnable = default(Int32);
            public Int32 NwTwainPortNumber = default(Int32);
            public Int32 NwTwainSslEnable = default(Int32);
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MONAPI_ADDRESS_SIZE)]
            public Byte[] IPAddr6 = new Byte[MONAPI_ADDRESS_SIZE];
            public Int64 MacAddr = default(Int64);
            public Int32 Aggregation = default(Int32);
            public Int16 family = default(Int16);
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MONAPI_STRING_SIZE)]
            public Byte[] szFinisher = new Byte[MONAPI_STRING_SIZE];
            public Int32 PDLInfo = default(Int32);
        }

        /// <summary>
        /// 問い合わせ状態情報を取得する構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        [Serializable]
        public class MONAPI_DiscoveryInf
        {
            /// <summary>
            /// Both state fields start at 1 rather than 0. PeekDevList takes a raw pointer, so this
            /// class reaches it only after being marshalled into unmanaged memory.
            /// </summary>
            public Int32 nStateBcs = 1;
            public Int32 nDevBcs = default(Int32);
            public Int32 nProgressBcs = default(Int32);

            public Int32 nStateIps = 1;
            public Int32 nDevIps = default(Int32);
            public Int32 nProgressIps = default(Int32);
        }

        /// <summary>
        /// コマンド発行用の検索情報
        /// </summary>
        public class DiscoveryCond
        {
            public String Community;
            /// <summary>
            /// The defaults give 200 ms per timeout and per cancel check, with 3 retries.
            /// bBroadcast left at 0 selects broadcast under the start-address codes listed on the
            /// native GetDeviceList.
            /// </summary>
            public Int32 miliTimeout = 200; // set default value mil sec.
            public Int32 miliTimer = 200; // set default value mil sec.
            public Int32 nRetryCountEx = 3; // set default value times.
            public Int32 bBroadcast;
            public String StartIP;
            public String EndIP;
        }

        /// <summary>
        /// デバイス情報を取得して返却します。
        /// </summary>
        /// <param name="cond">検索条件（コミュニティ名、タイムアウト、キャンセル判定処理の間隔、リトライ回数、ブロードキャスト指定、搜索開始デバイス、搜索終了デバイス）</param>
        /// <param name="listSize">結果リストのサイズ</param>
        /// <param name="results">結果の出力先</param>
        /// <returns>-2  =　　生成エラー
        ///         -7  =　　サーバからのパケット受信エラー
        ///         -8  =　　受信アクセス違反
        ///         -9  =　　受信ポートが指定したポートと違う
        ///         -10 =　　データグラム誤り/解析失敗
        ///         -11 =　　不正なリクエストID
        ///         -12 =　　受信バッファが小さい
        ///         1   =　　HOSTのBIND作成エラー(PROTOCOL_NOT_SUPPORT)
        ///         2   =　　用途不正
        ///         3   =　　HOSTのBIND作成**エラー(IF_NOT_EXIST)
        ///         4   =　　HOSTのBIND作成**エラー(ADDR_NOT_AVAILABLE)
        ///         5   =　　PING以外のエラー /課金エラー/**エラー(UDP系)
        ///         6   =　　TCPサーバ受信エラー
        ///         7   =　　PINGサーバだけ起動してきた
        ///         8   =　　FAX以外のエラー
        ///         9   =　　イベントオブジェクトエラー
        ///         10  =　　SSLのCTXの初期化に失敗
        ///         11  =　　証明書設定ファイル読込失敗</returns>
        public static int GetDeviceList(DiscoveryCond cond, int listSize, IntPtr results)
        {
            // Community
            byte[] community = new byte[MONAPI_STRING_SIZE];
            // The community name goes into a 256-byte buffer matching MONAPI_STRING_SIZE.
            CommonUtil.ByteCopyFromString(ref community, cond.Community);

            // StartIP
            byte[] startIp = new byte[10 * MONAPI_ADDRESS_SIZE + 10];
            // The start and end buffers are 10 * 64 + 10 = 650 bytes, room for ten addresses of up
            // to 64 bytes plus ten separators, which is the group size EditIps produces.
            CommonUtil.ByteCopyFromString(ref startIp, cond.StartIP);

            // EndIP
            byte[] endip = new byte[10 * MONAPI_ADDRESS_SIZE + 10];
            CommonUtil.ByteCopyFromString(ref endip, cond.EndIP);

            //Deviceの検索を実行します。
            return GetDeviceList(community, cond.miliTimeout, cond.miliTimer, cond.nRetryCountEx, cond.bBroadcast, startIp, endip, listSize, results);
        }

        /// <summary>
        /// デバイス情報を取得して返却します。
        /// </summary>
        /// <param name="community">コミュニティ名</param>
        /// <param name="miliTimeout">タイムアウト（ミリセコンド）</param>
        /// <param name="miliTimer">キャンセル判定処理の間隔（ミリセコンド）</param>
        /// <param name="nRetryCountEx">リトライ回数</param>
        /// <param name="broad">プロードキャスト指定；下記参照
        /// #define MONAPI_START_ADDR_BROADCAST             0
        /// #define MONAPI_START_ADDR_MULTICAST             1
        /// #define MONAPI_START_ADDR_UNICAST               2
        /// </param>
        /// <param name="startIp">搜索開始デバイス</param>
        /// <param name="endip">搜索終了デバイス</param>
        /// <returns>-2  =　　生成エラー
        ///         -7  =　　サーバからのパケット受信エラー
        ///         -8  =　　受信アクセス違反
        ///         -9  =　　受信ポートが指定したポートと違う
        ///         -10 =　　データグラム誤り/解析失敗
        ///         -11 =　　不正なリクエストID
        ///         -12 =　　受信バッファが小さい
        ///         1   =　　HOSTのBIND作成エラー(PROTOCOL_NOT_SUPPORT)
        ///         2   =　　用途不正
        ///         3   =　　HOSTのBIND作成**エラー(IF_NOT_EXIST)
        ///         4   =　　HOSTのBIND作成**エラー(ADDR_NOT_AVAILABLE)
        ///         5   =　　PING以外のエラー /課金エラー/**エラー(UDP系)
        ///         6   =　　TCPサーバ受信エラー
        ///         7   =　　PINGサーバだけ起動してきた
        ///         8   =　　FAX以外のエラー
        ///         9   =　　イベントオブジェクトエラー
        ///         10  =　　SSLのCTXの初期化に失敗
        ///         11  =　　証明書設定ファイル読込失敗</returns>
        [DllImport("NetworkCommonUtilityPlus.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int GetDeviceList(
            Byte[] community
            , int timeout //Int32
            , int miliTimer//Int32
            , int nRetryCountEx//Int32
            , int broad //Int32
            , Byte[] startIp
            , Byte[] endip
            , int listSize //Int32
            , IntPtr results);

        /// <summary>
        /// Deviceの検索状態を取得して返却します。
        /// </summary>
        /// <param name="disInfo">Deviceの検索状態 MONAPI_DiscoveryInfローカル構造体</param>
        /// <returns>-1 正常</returns>
        [DllImport("NetworkCommonUtilityPlus.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int PeekDevList(IntPtr disInfo);

        /// <summary>
        ///Deviceの検索を中止します。
        /// </summary>
        /// <returns>-1 正常</returns>
        [DllImport("NetworkCommonUtilityPlus.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int CancelDevList();

        /// <summary>
        /// IP文字列からIPV6/IPV4を見てチェックして、
        /// オクテットに分割して返却します。
        /// </summary>
        /// <param name="origIps">元ＩＰ文字列</param>
        /// <returns>検査した結果</returns>
        public static IList<String> EditIps(String origIps)
        {
            // A null result, not an empty list, comes back for null or empty input or when no
            // entry parses as an address.
            IList<String> rIps = null;
            if (!String.IsNullOrEmpty(origIps))
            {
                // Tabs and newlines both separate entries, and each entry is parsed on its own.
                String[] ips = origIps.Split(new char[] { '\t', '\n' });

                StringBuilder bufIps = new StringBuilder();
                Int32 k = 0;

                foreach (String ip in ips)
                {
                    IPAddress outIp;
                    if (IPAddress.TryParse(ip, out outIp))
                    {
                        if (bufIps.Length > 0)
                        {
                            bufIps.Append("\t");
                        }
                        bufIps.Append(outIp.ToString());
                        // A link-local IPv6 address typed without a zone gets its scope id
                        // appended. When parsed from text without %, that id is 0, so fe80::1
                        // becomes fe80::1%0.
                        if (outIp.IsIPv6LinkLocal && ip.Contains("%") == false)
                        {
                            bufIps.Append("%");
                            bufIps.Append(outIp.ScopeId);
                        }
                        // k counts only addresses that parsed, so skipped entries do not use up a
                        // group's slots.
                        k++;
                    }

                    // After the tenth valid address the group is flushed and a new one is begun;
                    // twelve valid addresses give two strings, holding ten and two addresses.
                    if (k > 9)
                    {
                        if (bufIps.Length > 0)
                        {
                            if (rIps == null) rIps = new List<String>();
                            rIps.Add(bufIps.ToString());
                        }
                        bufIps = new StringBuilder(); k = 0;
                    }
                }
                // The last partial group is kept too, so no valid address is dropped.
                if (bufIps.Length > 0)
                {
                    if (rIps == null) rIps = new List<String>();
                    rIps.Add(bufIps.ToString());
                }
            }
            return rIps;
        }
    }
}
