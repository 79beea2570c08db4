/*
 * Keeps a read-only snapshot of one discovered device, taken from a native discovery record or
 * copied from another DevInfo. The first constructor turns the record's fixed byte arrays into
 * strings and its enable codes into booleans. The second copies every field, so a copy keeps its
 * values even if the original record is reused. No member changes after construction.
 */
using System;
using NetworkCommonUtility.Class;
using NetworkCommonUtility.Class.Codes;

namespace NetworkCommonUtility.Device
{
    /// <summary>
    /// デバイス情報クラス 
    /// </summary>
    public class DevInfo
    {
        public String DispAddress
        {
            get { return dispAddress; }
        }
        public String IpAddressV4
        {
            get { return ipAddressV4; }
        }
        public String IpAddressV6
        {
            get { return ipAddressV6; }
        }
        public Int16 Family
        {
            get
            {
                return family;
            }
        }
        public Boolean IsMyBox
        {
            get { return isMyBox; }
        }
        public Boolean IsSll
        {
            get { return isSll; }
        }
        public String SysName
        {
            get { return sysName; }
        }
        public String DeviceDes
        {
            get { return deviceDes; }
        }
        public String SysLocation
        {
            get { return sysLocation; }
        }
        public Boolean IsNwTwain
        {
            get { return isNwTwain; }
        }
        public Int32 NwTwainPortNo
        {
            get { return nwTwainPortNo; }
        }
        public Boolean IsNwTwainSsl
        {
            get { return isNwTwainSsl; }
        }
        public Int64 MacAddress
        {
            get { return macAddress; }
        }
        String dispAddress;
        String ipAddressV4;
        String ipAddressV6;
        Int16 family;
        String sysName = String.Empty;
        String deviceDes = String.Empty;
        String sysLocation = String.Empty;
        Boolean isMyBox;
        Boolean isSll;
        Boolean isNwTwain;
        Int32 nwTwainPortNo;
        Boolean isNwTwainSsl;
        Int64 macAddress;

        /// <summary>
        ///  DevInfoコンストラクタ
        /// </summary>
        /// <param name="result">DeviceDiscovery戻り値（申請先デバイス情報）</param>
        public DevInfo(DeviceUtil.MONAPI_DiscoveryResult result)
        {
            //保持する情報のセット。
            ipAddressV4 = CommonUtil.ByteToString(result.IPAddr);
            ipAddressV6 = CommonUtil.ByteToString(result.IPAddr6);
            family = result.family;
            // The IPv6 address wins for display whenever it is non-empty; a device with only an
            // IPv4 address shows that address.
            dispAddress = String.IsNullOrEmpty(ipAddressV6) ? ipAddressV4 : ipAddressV6;
            sysName = CommonUtil.ByteToString(result.SysName);
            deviceDes = CommonUtil.ByteToString(result.DeviceDescr);
            sysLocation = CommonUtil.ByteToString(result.SysLocation);
            // Only the ON code (3) counts as enabled; OTHER, UNKOWN, OFF and NOPRESENT all read as
            // false.
            isNwTwain = result.NwTwainEnable == Convert.ToInt32(NwTwainEnables.MONAPI_NWTWAIN_ON);
            nwTwainPortNo = result.NwTwainPortNumber;
            isNwTwainSsl = result.NwTwainSslEnable == Convert.ToInt32(NusSslEnables.MONAPI_NUSSSL_ON);
            // isMyBox and isSll get no value from the discovery record, so they stay false here;
            // the copy constructor passes on only what the original holds.
            macAddress = result.MacAddr;
        }
        public DevInfo(DevInfo original)
        {
            //保持する情報のセット。
            ipAddressV4 = original.IpAddressV4;
            ipAddressV6 = original.IpAddressV6;
            family = original.Family;
            dispAddress = original.DispAddress;
            isMyBox = original.IsMyBox;
            isSll = original.IsSll;
            sysName = original.SysName;
            deviceDes = original.DeviceDes;
            sysLocation = original.SysLocation;
            isNwTwain = original.IsNwTwain;
            // Reading another instance's private field is allowed within the class and gives the
            // same value as the NwTwainPortNo property.
            nwTwainPortNo = original.nwTwainPortNo;
            isNwTwainSsl = original.IsNwTwainSsl;
            macAddress = original.MacAddress;
        }
    }
}
