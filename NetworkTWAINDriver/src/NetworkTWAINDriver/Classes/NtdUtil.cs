/*
 * Small helpers of the driver that need no settings.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;

namespace NetworkTWAINDriver.Classes
{
    public static class NtdUtil
    {
        /// <summary>
        /// This host's own unicast addresses, of every network interface that is not down (Mono
        /// reports the loopback interface as Unknown, where Windows says Up).
        /// </summary>
        public static IList<IPAddress> GetHostAddrs()
        {
            IList<IPAddress> addrs = new List<IPAddress>();
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus == OperationalStatus.Down) continue;
                foreach (UnicastIPAddressInformation info in nic.GetIPProperties().UnicastAddresses)
                {
                    addrs.Add(info.Address);
                }
            }
            return addrs;
        }
    }
}
