/*
 * Finds network scanner devices through the DeviceUtil monitor API and keeps each one as a
 * DeviceInfo that wraps a DevInfo. A public SearchDevice call reads the IP settings and the
 * community name, then hands them to searchList. searchList builds a discovery condition, using
 * the host's own addresses when no start address is set. searchDevice(cond) runs one native
 * discovery for each start/end pair and reports progress through the BackgroundWorker in m_sender.
 * searchDev then filters and de-duplicates the results into the static deviceList. A second static
 * list, sysDeviceList, is filled by InitSysDevice from a copy of deviceList or by a system search,
 * and any search failure clears deviceList before the exception reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using NetworkCommonUtility;
using NetworkTWAINDriver.Classes;
using System.Net;
using NetworkCommonUtility.Device;
using NetworkTWAINDriver.Classes.Cfg;
using NetworkTWAINDriver.Classes.Codes;
using NetworkCommonUtility.Exceptions;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Threading;
using NetworkCommonUtility.Class;
using static NetworkCommonUtility.Device.DeviceUtil;

namespace NetworkTWAINDriver.Classes
{
    /// <summary>
    /// Read-only view over one DevInfo: every instance property forwards to the wrapped object,
    /// while the static members hold the shared search results and the search logic.
    /// </summary>
    public class DeviceInfo
    {
        /// <summary>
        /// Holds one search entry made of a type, a start address, an optional end address and a
        /// device name; apart from the public startIp field, its values are set only through the
        /// constructors.
        /// </summary>
        public class SearchIps
        {
            private string searchType;
            public string startIp;
            private string endIp;
            private string deviceNm;
            public string SearchType
            {
                get
                {
                    return searchType;
                }
            }
            public string StartIp
            {
                get
                {
                    return startIp;
                }
            }
            public string EndIp
            {
                get
                {
                    // An empty or null end address makes the range a single host: for start
                    // address A and no end, both StartIp and EndIp return A.
                    if (string.IsNullOrEmpty(endIp)) return this.startIp;
                    else return endIp;
                }
            }
            public string DeviceNm
            {
                get
                {
                    return deviceNm;
                }
            }
            /// <summary>
            /// The constructors chain from four arguments down to two, so every overload sets
            /// searchType and startIp and leaves the fields it does not take as null.
            /// </summary>
            public SearchIps(string searchType, string startIp, string endIp, string deviceNm)
                : this(searchType, startIp, endIp)
            {
                this.deviceNm = deviceNm;
            }
            public SearchIps(string searchType, string startIp, string endIp)
                : this(searchType, startIp)
            {
                this.endIp = endIp;
            }
            public SearchIps(string searchType, string startIp)
            {
                this.searchType = searchType;
                this.startIp = startIp;
            }
        }
        #region フィールド
        /// <summary>
        /// The wrapped discovery result, set once by the constructor and never checked for null, so
        /// every property below needs a non-null DevInfo.
        /// </summary>
        private DevInfo devInfo;
        #endregion ////////

        #region プロパティ
        public string DeviceNm
        {
            get
            {
                return this.devInfo.DeviceDes;
            }
        }

        public string Location
        {
            get
            {
                return this.devInfo.SysLocation;
            }
        }
        public string DispAddress
        {
            get
            {
                return this.devInfo.DispAddress;
            }
        }
        public string IpAddressV4
        {
            get
            {
                return this.devInfo.IpAddressV4;
            }
        }
        public string IpAddressV6
        {
            get
            {
                return this.devInfo.IpAddressV6;
            }
        }
        public Int16 Family
        {
            get
            {
                return this.devInfo.Family;
            }
        }
        public bool IsMyBox
        {
            get
            {
                return this.devInfo.IsMyBox;
            }
        }

        public bool IsSsl
        {
            get
            {
                return this.devInfo.IsNwTwainSsl;
            }
        }

        public int PortNo
        {
            get
            {
                return this.devInfo.NwTwainPortNo;
            }
        }

        /// <summary>
        /// Result of the last search; it is null until a search finishes or after Clear, and each
        /// search replaces it rather than merging into it.
        /// </summary>
        private static IList<DeviceInfo> deviceList = null;

        /// <summary>
        /// device list
        /// </summary>
        public static IList<DeviceInfo> List
        {
            get
            {
                return deviceList;
            }
        }
        public long MacAddress
        {
            get
            {
                return devInfo.MacAddress;
            }
        }
        /// <summary>
        /// System-wide list, filled by InitSysDevice from copies of the entries in deviceList or by
        /// a system search; it is null before that and after SysClear.
        /// </summary>
        private static IList<DeviceInfo> sysDeviceList = null;
        /// <summary>
        /// lockDevice guards deviceList and lockSystemDevice guards sysDeviceList; InitSysDevice
        /// takes lockDevice inside lockSystemDevice, and no shown path takes them in the reverse
        /// order.
        /// </summary>
        private static Object lockDevice = new Object();
        private static Object lockSystemDevice = new Object();
        ///
        /// システム共通検索設定保存文字列
        ///		コミュニティ
        ///		タイムアウト(ms)
        ///		検索開始IPアドレス
        ///		検索終了IPアドレス
        private static string sysCommunity = null;
        private static string sysTimeout = null;
        private static string sysStartIp = null;
        private static string sysEndIp = null;

        /// <summary>
        /// device list
        /// </summary>
        public static IList<DeviceInfo> SysList
        {
            get
            {
                // Double-checked: the unlocked test avoids locking once the list exists, and the
                // second test inside the lock stops two threads that both saw null from both
                // starting a search.
                if (sysDeviceList == null)
                {
                    lock (lockSystemDevice)
                    {
                        if (sysDeviceList == null)
                        {
                            searchSysDevice();
                        }
                    }
                }
                return sysDeviceList;
            }
        }
        #endregion ////////
        /// <summary>
        /// Set by SearchDevice(Object) and read by the discovery loop as a BackgroundWorker for
        /// progress reports and cancellation; it keeps its last value from one search to the next.
        /// </summary>
        protected static object m_sender = null;

        /// <summary>
        /// Reset to false at the start of every discovery run and set to true once a pending
        /// cancellation is seen, so after a run CancelSerch tells a cancelled search from a
        /// finished one.
        /// </summary>
        private static bool cancelSerch = false;

        public static bool CancelSerch { get => cancelSerch; }

        #region コンストラクタ
        public DeviceInfo(DevInfo devInfo)
        {
            this.devInfo = devInfo;
        }
        #endregion ////////

        #region 内部メソッド
        /// <summary>
        /// SNMPによるデバイス情報検索処理
        /// </summary>
        /// <param name="community">community</param>
        /// <param name="timeout">timeout（s）</param>
        /// <param name="startIP">開始IP</param>
        /// <param name="endIP">終了IP</param>
        /// <returns></returns>
        private static IList<DeviceInfo> searchList(
            string community,
            string timeout,
            string startIP,
            string endIP)
        {
            IList<DeviceInfo> devList = null;


            LogUtil.PutInfoLog("[DeviceInfo]searchList: community=" 
                + community 
                + " timeout=" + timeout 
                + " startIP=" + startIP 
                + " endIP=" + endIP);
            try
            {
                // 検索条件を作成する
                DiscoveryCond cond = new DiscoveryCond();
                cond.Community = community;

                // The timeout setting is in seconds and is turned into milliseconds, so "3" gives
                // 3000; a missing or non-numeric value leaves miliTimeout at whatever
                // DiscoveryCond starts with.
                int secTimeout = 0;
                if (Int32.TryParse(timeout, out secTimeout))
                {
                    cond.miliTimeout = secTimeout * 1000;
                }

                //-----------------------------------
                // ブロードキャスト（ローカルネットワーク内の検索）
                //-----------------------------------
                IList<IPAddress> hostAddrs = NtdUtil.GetHostAddrs();
                // Discovery runs only when the host addresses are available; when they are null
                // the method returns null without searching.
                if (hostAddrs != null)
                {
                    cond.bBroadcast = 1;

                    StringBuilder ips = null;
                    // The host addresses are joined into one string with a tab between each pair,
                    // so addresses A and B become A, a tab, then B.
                    foreach (IPAddress hostAddr in hostAddrs)
                    {
                        if (ips == null)
                        {
                            ips = new StringBuilder();
                        }
                        else
                        {
                            ips.Append("\t");
                        }
                        ips.Append(hostAddr.ToString());
                    }

                    // With no configured start address, both ends are set to the host address
                    // string, so the search is driven by the host's own addresses; a configured
                    // range is passed on unchanged.
                    if (string.IsNullOrEmpty(startIP))
                    {
                        startIP += ips.ToString();
                        endIP += ips.ToString();
                    }

                    cond.bBroadcast = 1;
                    cond.StartIP = startIP;
                    cond.EndIP = endIP;

                    // デバイス検索処理本体(ローカルネットワークからの検索)
                    devList = searchDev(cond, devList);
                }

            }
            catch (Exception ex)
            {
                // 失敗したのでBOXリストをクリアする。
                clear();
                // clear() has already emptied deviceList and set it to null, so a failed search
                // never leaves an older result behind.
                throw ex;
            }
            return devList;
        }

        /// <summary>
        /// 検索した機器リスト作成処理
        /// </summary>
        /// <param name="cond">検索条件</param>
        /// <param name="orig">元の検索情報リスト</param>
        /// <returns></returns>
        private static IList<DeviceInfo> searchDev(DiscoveryCond cond, IList<DeviceInfo> orig)
        {
            // Merges newly found devices into orig. A result is skipped when it lacks network
            // TWAIN support (IsNwTwain) or when its MAC address is already in the list. Because
            // ret grows as results are added, a device reported twice in one run is kept once.
            IList<DevInfo> devList = searchDevice(cond);

            IList<DeviceInfo> ret = orig;
            if (devList != null)
            {
                for (int ii = 0; ii < devList.Count; ii++)
                {
                    bool bExist = false;
                    // The list is created on the first result, which has nothing to compare
                    // against; when searchDevice returns null and orig is null, the result stays
                    // null.
                    if (ret == null)
                    {
                        ret = new List<DeviceInfo>();
                    }
                    else
                    {
                        foreach (DeviceInfo devInfoTmp in ret)
                        {
                            if (devInfoTmp.MacAddress == devList[ii].MacAddress)
                            {
                                bExist = true;
                                break;
                            }
                        }
                    }

                    if (!devList[ii].IsNwTwain)
                    {
                        LogUtil.PutInfoLog("[DevInfo]Not TWAIN MFP:" + devList[ii].MacAddress);
                    }
                    else if (!bExist)
                    {
                        DeviceInfo info = new DeviceInfo(devList[ii]);
                        ret.Add(info);
                    }
                    else
                    {
                        LogUtil.PutInfoLog("[DevInfo]Exist TWAIN MFP:" + devList[ii].MacAddress);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// デバイス検索
        /// </summary>
        /// <param name="origCond">検索条件</param>
        /// <returns></returns>
        private static IList<DevInfo> searchDevice(DiscoveryCond origCond)
        {
            // Native results are collected here; the list stays null when no record matches the
            // maker code, and callers treat null as no devices found.
            IList<DevInfo> devList = null;

            // 開始IP,終了IPを分解する
            IList<string> arrangeStartIps = DeviceUtil.EditIps(origCond.StartIP);
            // The StartIP and EndIP strings are each turned into lists by EditIps and paired by
            // index; the loop below stops at the shorter list, so unmatched entries are ignored.
            IList<string> arrangeEndIps = DeviceUtil.EditIps(origCond.EndIP);

            // ロジックにてキャンセルが完了するまでは、キャンセルされていない
            cancelSerch = false;
            // The cast needs m_sender to hold a BackgroundWorker or nothing; a worker still running
            // (not one left from an earlier search) gets ReportProgress and is asked for
            // CancellationPending inside the polling loop. A cancelled search starts no further
            // pair.
            BackgroundWorker worker = (BackgroundWorker)m_sender;
            for (int ii = 0; ii < arrangeStartIps.Count && ii < arrangeEndIps.Count && !cancelSerch; ii++)
            {
                // Each pair gets its own unmanaged buffers, one with room for up to 255
                // MONAPI_DiscoveryResult records and one for a single MONAPI_DiscoveryInf status
                // block; both are freed in the finally block below.
                int maxResultNum = 255;
                int structSize = Marshal.SizeOf(new DeviceUtil.MONAPI_DiscoveryResult());
                IntPtr ptrBoxInfLst = Marshal.AllocCoTaskMem(
                    structSize * maxResultNum);
                IntPtr ptrDisInf = Marshal.AllocCoTaskMem(
                    Marshal.SizeOf(new DeviceUtil.MONAPI_DiscoveryInf()));
                int getNum = 0;

                // A fresh condition for each pair copies the community, broadcast flag and retry
                // count from origCond but uses a fixed timeout of 200.
                DiscoveryCond cond = new DiscoveryCond();
                cond.Community = origCond.Community;
                cond.bBroadcast = origCond.bBroadcast;
                cond.miliTimeout = 200;
                cond.nRetryCountEx = origCond.nRetryCountEx;
                cond.StartIP = arrangeStartIps[ii];
                cond.EndIP = arrangeEndIps[ii];

                try
                {
                    // GetDeviceList starts discovery into ptrBoxInfLst; any code other than
                    // MONAPI_RET_NORMAL ends the whole search with a DeviceException that carries that
                    // code.
                    int iRet = DeviceUtil.GetDeviceList(cond, maxResultNum, ptrBoxInfLst);
                    if (iRet != Convert.ToInt32(NetworkCommonUtility.Class.Codes.MonApiReturnValue.MONAPI_RET_NORMAL))
                    {
                        throw new DeviceException("can not seach",
                            (NetworkCommonUtility.Class.Codes.MonApiReturnValue)iRet);
                    }
                    MONAPI_DiscoveryInf disInf = new MONAPI_DiscoveryInf();
                    int progress = 0;
                    // The loop runs while either the broadcast state or the IP-range state is
                    // non-zero; each pass waits 500 ms, reads the status block through PeekDevList
                    // and copies it into disInf.
                    while (disInf.nStateBcs != 0 || disInf.nStateIps != 0)
                    {
                        Thread.Sleep(500);
                        iRet = DeviceUtil.PeekDevList(ptrDisInf);
                        LogUtil.PutInfoLog("[DeviceInfo]PeekDevList:" + iRet);
                        if (iRet != Convert.ToInt32(NetworkCommonUtility.Class.Codes.MonApiReturnValue.MONAPI_RET_NORMAL))
                        {
                            LogUtil.PutInfoLog("[DeviceInfo]DeviceSerch Error");
                            throw new DeviceException(
                                "[DeviceInfo]DeviceSerch Error",
                                (NetworkCommonUtility.Class.Codes.MonApiReturnValue)iRet);
                        }
                        disInf = (MONAPI_DiscoveryInf)Marshal.PtrToStructure(
                            ptrDisInf, typeof(MONAPI_DiscoveryInf));
                        LogUtil.PutInfoLog("[DeviceInfo]PtrToStructure ->  disInfo.nStateBcs:" + disInf.nStateBcs + " disInfo.nStateIps:" + disInf.nStateIps);

                        // Progress is the integer mean of the two parts, so broadcast 61 and IP
                        // range 40 give (61+40)/2 = 50.
                        progress = (disInf.nProgressBcs + disInf.nProgressIps) / 2;

                        if (worker != null && worker.IsBusy)
                        {
                            worker.ReportProgress(progress);
                        }

                        // On a pending cancellation, CancelDevList stops the native search and the
                        // code checks every 100 ms until both states reach zero. Only then does it
                        // leave the polling loop, so the records counted up to that point are
                        // still read below.
                        if (worker != null && worker.IsBusy && worker.CancellationPending)
                        {
                            LogUtil.PutInfoLog("[DeviceInfo]CancellationPending");
                            // キャンセル開始
                            cancelSerch = true;

                            if ((iRet = DeviceUtil.CancelDevList()) != Convert.ToInt32(NetworkCommonUtility.Class.Codes.MonApiReturnValue.MONAPI_RET_NORMAL))
                            {
                                throw new DeviceException(
                                    "[DeviceInfo]Can Not Cancel Serch",
                                    (NetworkCommonUtility.Class.Codes.MonApiReturnValue)iRet);
                            }
                            // キャンセル終了まで待機
                            // Cancel処理時はnStateBcsとnStateIpsを0にしないとCancel完了出来ないみたい
                            while (disInf.nStateBcs != 0 || disInf.nStateIps != 0)
                            {
                                Thread.Sleep(100);
                                iRet = DeviceUtil.PeekDevList(ptrDisInf);
                                if (iRet != Convert.ToInt32(NetworkCommonUtility.Class.Codes.MonApiReturnValue.MONAPI_RET_NORMAL))
                                {
                                    throw new DeviceException(
                                    "[DeviceInfo]Can Not Cancel Serch",
                                    (NetworkCommonUtility.Class.Codes.MonApiReturnValue)iRet);
                                }
                                // Cancel処理の完了確認
                                disInf = (MONAPI_DiscoveryInf)Marshal.PtrToStructure(
                                    ptrDisInf, typeof(MONAPI_DiscoveryInf));
                            }
                            // ループ抜ける
                            break;
                        }
                    }

                    // The number of records to read is the sum of broadcast and IP-range hits,
                    // capped at maxResultNum; 3 and 2 hits mean five records are read.
                    int nTotalDevs = disInf.nDevBcs + disInf.nDevIps;
                    for (int cnt = 0; cnt < maxResultNum && cnt < nTotalDevs && ptrBoxInfLst != IntPtr.Zero; cnt++)
                    {
                        MONAPI_DiscoveryResult boxRes = new MONAPI_DiscoveryResult();
                        boxRes = (MONAPI_DiscoveryResult)Marshal.PtrToStructure(
                            ptrBoxInfLst, typeof(MONAPI_DiscoveryResult));
                        // Only records whose MakerCode equals MakerCode.WthCode become DevInfo
                        // entries; other records are skipped but still stepped over.
                        if (boxRes.MakerCode == Convert.ToInt32(NetworkCommonUtility.Class.Codes.MakerCode.WthCode))
                        {
                            DevInfo disInfo = new DevInfo(boxRes);

                            if (devList == null)
                            {
                                devList = new List<DevInfo>();
                            }
                            devList.Add(disInfo);
                        }

                        // Moves to the next record by structSize bytes; getNum counts the steps so
                        // that the pointer can be moved back afterwards.
                        ptrBoxInfLst = (IntPtr)((long)ptrBoxInfLst + structSize);
                        getNum++;
                    }

                    // Moves back to the start address returned by AllocCoTaskMem, which is the
                    // address FreeCoTaskMem in the finally block must receive.
                    ptrBoxInfLst = (IntPtr)((long)ptrBoxInfLst - (getNum *
                        structSize));
                }
                finally
                {
                    // Runs for every pair, whether discovery succeeded, threw or was cancelled.
                    Marshal.FreeCoTaskMem(ptrBoxInfLst);
                    Marshal.FreeCoTaskMem(ptrDisInf);
                }
            }

            if (devList != null)
            {
                LogUtil.PutInfoLog("[DeviceInfo]Device Serch Finish!! SerchList Count = " + devList.Count);
            }
            else
            {
                LogUtil.PutInfoLog("[DeviceInfo]Device Serch Finish!! List = null");
            }

            return devList;
        }
        #endregion ////////

        #region 公開メソッド
        /// <summary>
        /// Reads the search settings and stores the searchList result in deviceList. The configured
        /// range is used only when ipsarch_enable holds something other than "0". A missing value
        /// counts as "0", which leaves both addresses empty so searchList falls back to the host
        /// addresses.
        /// </summary>
        private static void searchDevice()
        {
            SetSections cfgSec = SetSections.IpSetting;
            string enable = SetConfig.GetSetting(cfgSec,
                                 "ipsarch_enable");
            if (string.IsNullOrEmpty(enable)) enable = "0";
            string community = "";

            // 共通化検索用ファイル設定の読み込み
            NWCommonConfig.ReSetting();
            // ユーザによる変更が行われたときのために条件によって使用する設定を戻す。
            string serchOp = NWCommonConfig.GetSetting(
                NWCommonSections.SearchOption,
                "ComName");

            // The community comes from the ComName key of the common search options, read again
            // after ReSetting; an empty value falls back to "public".
            if (string.IsNullOrEmpty(serchOp))
            {
                community = "public";
            }
            else
            {
                community = serchOp;
            }

            string timeout = SetConfig.GetSetting(cfgSec,
                                 "ipserch_timeout");
            string startIP = "";
            string endIP = "";

            if (!enable.Equals("0"))
            {
                startIP = SetConfig.GetSetting(cfgSec, "ipserch_startIP");
                endIP = SetConfig.GetSetting(cfgSec, "ipserch_endIP");
            }

            // deviceList is replaced even when the result is null, so a search that finds nothing
            // leaves no list.
            deviceList = searchList(
                community,
                timeout,
                startIP,
                endIP);
        }
        /// <summary>
        /// デバイス検索(通常マシン)
        /// </summary>
        public static void SearchDevice()
        {
            // Searches are serialised on lockDevice; this overload leaves m_sender at whatever
            // value was last stored.
            lock (lockDevice)
            {
                searchDevice();
            }
        }
        /// <summary>
        /// デバイス検索(BackgroundWorker用)
        /// </summary>
        public static void SearchDevice(Object sender)
        {
            // Stores the sender for the discovery loop, which uses it as its BackgroundWorker for
            // progress and cancellation; under the lock, so a search keeps its own worker.
            lock (lockDevice)
            {
                m_sender = sender;
                searchDevice();
            }
        }
        #region システム検索
        /// <summary>
        /// システムデバイス検索前初期化
        /// </summary>
        public static void InitSysDevice()
        {
            // Starts from a clean state: SysClear drops the previous system list, the saved
            // settings and the cancel flag.
            SysClear();
            SetSections cfgSec = SetSections.IpSetting;
            // Unlike searchDevice(), the community here comes from the ipserch_community setting,
            // and the range is read whatever ipsarch_enable holds.
            sysCommunity = SetConfig.GetSetting(cfgSec, "ipserch_community");
            sysTimeout = SetConfig.GetSetting(cfgSec, "ipserch_timeout");
            sysStartIp = SetConfig.GetSetting(cfgSec, "ipserch_startIP");
            sysEndIp = SetConfig.GetSetting(cfgSec, "ipserch_endIP");

            lock (lockSystemDevice)
            {
                if (DeviceInfo.deviceList != null)
                {
                    // deviceList is checked again under lockDevice; each entry gets a new DevInfo
                    // built from the existing one, and an empty deviceList leaves sysDeviceList
                    // null.
                    lock (lockDevice)
                    {
                        if (DeviceInfo.deviceList != null)
                        {
                            sysDeviceList = null;
                            foreach (DeviceInfo info in DeviceInfo.deviceList)
                            {
                                if (sysDeviceList == null)
                                {
                                    sysDeviceList = new List<DeviceInfo>();
                                }
                                DevInfo devInfo = new DevInfo(info.devInfo);
                                sysDeviceList.Add(new DeviceInfo(devInfo));
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// システムデバイス検索
        /// </summary>
        private static void searchSysDevice()
        {
            // Runs a search with the settings saved by InitSysDevice and stores the result in
            // sysDeviceList.
            sysDeviceList = searchList(
                sysCommunity, 
                sysTimeout, 
                sysStartIp, 
                sysEndIp);            
        }
        /// <summary>
        /// システムデバイス検索
        /// </summary>
        public static void SearchSysDevice()
        {
            // Holds lockSystemDevice for the whole search.
            lock (lockSystemDevice)
            {
                searchSysDevice();
            }
        }
        #endregion ////////
        private static void clear()
        {
            // Empties the list object and then drops the reference; Clear calls it under
            // lockDevice, while searchList calls it directly from its catch block.
            if (deviceList != null)
            {

                deviceList.Clear();
                deviceList = null;

            }
        }
        public static void Clear()
        {
            // Double-checked like SysList: the unlocked test skips locking when there is nothing
            // to clear.
            if (deviceList != null)
            {
                lock (lockDevice)
                {
                    if (deviceList != null)
                    {
                        clear();
                    }
                }
            }
        }

        private static void sysClear()
        {
            // Needs a non-null sysDeviceList, which SysClear checks first; besides the list, it
            // also resets the saved system settings and cancelSerch.
            sysDeviceList.Clear();
            sysDeviceList = null;
            sysCommunity = null;
            sysTimeout = null;
            sysStartIp = null;
            sysEndIp = null;
            cancelSerch = false;
        }

        public static void SysClear()
        {
            // Checked outside and again inside lockSystemDevice, so only one caller runs sysClear
            // on a given list.
            if (sysDeviceList != null)
            {
                lock (lockSystemDevice)
                {
                    if (sysDeviceList != null)
                    {
                        sysClear();
                    }
                }
            }
        }
        #endregion ////////
    }
}
