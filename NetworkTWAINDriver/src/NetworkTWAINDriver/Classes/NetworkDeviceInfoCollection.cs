/*
 * Takes one snapshot of all network adapters when constructed and hands out a NetworkDeviceInfo
 * per index. NicCount reports the snapshot's size, or 0 if no array was taken.
 */
using System.Net.NetworkInformation;

namespace NetworkTWAINDriver.Classes
{
    /// <summary>ネットワーク情報コレクション毎のデータ</summary>
    internal class NetworkDeviceInfoCollection
    {
        #region private変数
        /// <summary>NetworkInterface</summary>
        private NetworkInterface[] nics = null;
        #endregion

        public NetworkDeviceInfoCollection()
        {
            ////ネットワーク情報を取得し必要な情報を変数に設定する。
            if (nics == null)
            {
                nics = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
            }
        }

        #region public プロパティ
        /// <summary>ネットワーク数</summary>
        public int NicCount
        {
            get
            {
                int nicCount = 0;
                if (nics != null)
                {
                    nicCount = nics.Length;
                }

                return nicCount;
            }
        }

        /// <summary>ネットワーク情報</summary>
        public NetworkDeviceInfo this[int cnt]
        {
            get 
            {
                NetworkDeviceInfo info = null;
                // An index at or beyond the snapshot length yields null instead of throwing. A
                // valid index builds a new NetworkDeviceInfo, which enumerates the adapters again
                // itself.
                if (nics.Length > cnt)
                {
                    info = new NetworkDeviceInfo(cnt);
                }
                return info;
            }
        }
        #endregion
    }
}
