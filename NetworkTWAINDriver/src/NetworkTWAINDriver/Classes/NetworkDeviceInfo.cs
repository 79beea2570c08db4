/*
 * Wraps one network adapter, chosen by its position in NetworkInterface.GetAllNetworkInterfaces().
 * The adapter and its IP properties are captured once in the constructor, and the read-only
 * properties report its name, unicast addresses, MAC text, usable state and protocol support from
 * that capture. The exception is the IPv4 check, which queries the IP properties again.
 */
using System;
using System.Net.NetworkInformation;

namespace NetworkTWAINDriver.Classes
{
    /// <summary>ネットワーク1つあたりでやり取りする情報</summary>
    internal class NetworkDeviceInfo
    {
        #region private変数
        /// <summary>NetworkInterface</summary>
        private NetworkInterface nic = null;
        /// <summary>IPInterfaceProperties</summary>
        private IPInterfaceProperties ips = null;
        #endregion

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="cnt">ネットワーク情報を特定するカウント値</param>
        public NetworkDeviceInfo(int cnt)
        {
            ////ネットワーク情報を取得し必要な情報を変数に設定する。
            if (nic == null)
            {
                // Each instance enumerates the adapters again, and an index outside the array
                // throws IndexOutOfRangeException.
                nic = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()[cnt];
                ips = nic.GetIPProperties();
            }
        }

        #region public プロパティ
        #region 接続名称
        public string ConnectionName
        {
            get { return nic.Name; }
        }
        #endregion

        #region IPv4/v6アドレス数
        public int IpAddressCount
        {
            get { return ips.UnicastAddresses.Count; }
        }
        #endregion

        #region アクティブフラグ
        public bool Active
        {
            get
            {
                //接続状態の確認
                bool active = false;
                // Counts as active only if the adapter is up and is neither loopback nor tunnel; a
                // down Ethernet adapter, for example, is inactive.
                if (nic.OperationalStatus == OperationalStatus.Up &&
                    nic.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                    nic.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                {
                    active = true;
                }

                return active;
            }
        }
        #endregion

        #region IPアドレス
        public string[] IpAddress
        {
            get
            {
                // Includes both IPv4 and IPv6 unicast addresses, in the order the adapter reports
                // them.
                string[] ipaddr = new string[ips.UnicastAddresses.Count];

                //IPv4/Ipv6アドレスを変数に詰める
                for (int cnt = 0; cnt < ips.UnicastAddresses.Count; cnt++)
                {
                    ipaddr[cnt] = ips.UnicastAddresses[cnt].Address.ToString();
                }

                return ipaddr;
            }
        }
        #endregion

        #region MACアドレス
        /// <summary>
        /// PhysicalAddress.ToString gives hex digits with no separators, such as "001122AABBCC",
        /// and an empty string for an adapter without one.
        /// </summary>
        public string PhysicalAddress
        {
            get
            {
                //MACアドレスを文字列型で返す。
                return nic.GetPhysicalAddress().ToString();
            }
        }
        #endregion

        #region IPv4サポート情報
        public bool SupportIPv4Compornent
        {
            get
            {
                //IPv4サポート情報
                bool bSupport = nic.Supports(NetworkInterfaceComponent.IPv4);

                OperatingSystem os = System.Environment.OSVersion;
                //コンソール用アプリケーションでVistaのOS判定ができない問題があるため
                //Windowsのメジャーバージョンを６として考えるかを行う
                if (os.Platform == PlatformID.Win32NT || os.Version.Major >= 6)
                {
                    try
                    {
                        if (nic.GetIPProperties() != null )
                        {
                            IPInterfaceProperties prop = nic.GetIPProperties();
                            // A null IPv4 property block overrides the adapter's claimed support
                            // and returns false.
                            if (prop.GetIPv4Properties() == null)
                            {
                                LogUtil.PutInfoLog("GetIPv4Properties is null");
                                bSupport = false;
                            }
                        }
                        else
                        {
                            bSupport = false;
                        }
                    }
                    catch
                    {
                        // Any exception while reading the properties is reported as no IPv4
                        // support.
                        bSupport = false;
                    }
                }
                return bSupport;
            }
        }
        #endregion

        #region IPv6サポート情報
        public bool SupportIPv6Compornent
        {
            get
            {
                //IPv6サポート情報
                return nic.Supports(NetworkInterfaceComponent.IPv6);
            }
        }
        #endregion
        #endregion
    }
}
