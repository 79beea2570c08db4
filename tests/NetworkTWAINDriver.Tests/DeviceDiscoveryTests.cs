using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using NetworkCommonUtility.Class.Codes;
using NetworkCommonUtility.Device;
using NetworkTWAINDriver.Classes;
using Xunit;
using Inf = NetworkCommonUtility.Device.DeviceUtil.MONAPI_DiscoveryInf;
using Result = NetworkCommonUtility.Device.DeviceUtil.MONAPI_DiscoveryResult;

namespace NetworkTWAINDriver.Tests
{
    public class DeviceDiscoveryTests
    {
        // J14: a device answering the community on 127.0.0.1 is found and becomes a record.
        [Fact]
        public void GetDeviceListFindsDeviceOnLoopback()
        {
            // The old value is kept so it can be put back; setting it back to null removes the
            // variable.
            string oldPort = Environment.GetEnvironmentVariable("NTD_DISCOVERY_PORT");
            // The block has room for four result records, matching the 4 passed to GetDeviceList;
            // the records are read back from it after the search.
            IntPtr results = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Result)) * 4);
            IntPtr inf = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Inf)));
            Inf state;
            // Binding to port 0 on loopback gives a free UDP port, and the search is pointed at it
            // through the environment variable.
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                int port = ((IPEndPoint)device.Client.LocalEndPoint).Port;
                Environment.SetEnvironmentVariable("NTD_DISCOVERY_PORT", port.ToString());
                Task.Run(() =>
                {
                    IPEndPoint peer = null;
                    // The fake device answers only the exact probe text for community public; any
                    // other datagram ends the task with no reply, and the search then finds
                    // nothing.
                    if (Encoding.ASCII.GetString(device.Receive(ref peer)) != "NTD-DISCOVER public") return;
                    // The expected record fields below show how these key=value lines map to name,
                    // location, MAC, port and SSL flag.
                    byte[] answer = Encoding.UTF8.GetBytes(
                        "name=Test MFP\nlocation=Lab 2\nmac=0011223344ff\nport=8443\nssl=1\n");
                    device.Send(answer, answer.Length, peer);
                });
                DeviceUtil.DiscoveryCond cond = new DeviceUtil.DiscoveryCond
                    { Community = "public", StartIP = "127.0.0.1", EndIP = "127.0.0.1" };
                // A return of 0 here only starts the search; the loop then polls until nStateBcs
                // and nStateIps are both 0.
                Assert.Equal(0, DeviceUtil.GetDeviceList(cond, 4, results));
                do
                {
                    Thread.Sleep(50);
                    Assert.Equal(0, DeviceUtil.PeekDevList(inf));
                    // The state is copied out of unmanaged memory on each pass, so the exit test
                    // and the count checks see the latest values.
                    state = (Inf)Marshal.PtrToStructure(inf, typeof(Inf));
                } while (state.nStateBcs != 0 || state.nStateIps != 0);
            }
            Environment.SetEnvironmentVariable("NTD_DISCOVERY_PORT", oldPort);
            // Only the first record is read, since exactly one device is expected.
            Result record = (Result)Marshal.PtrToStructure(results, typeof(Result));
            Marshal.FreeCoTaskMem(results);
            Marshal.FreeCoTaskMem(inf);

            // Only the sum of nDevBcs and nDevIps is checked, so either counter may hold the
            // device.
            Assert.Equal(1, state.nDevBcs + state.nDevIps);
            Assert.Equal((int)MakerCode.WthCode, record.MakerCode);
            DevInfo dev = new DevInfo(record);
            Assert.Equal("127.0.0.1", dev.DispAddress);
            Assert.Equal("Test MFP", dev.DeviceDes);
            Assert.Equal("Lab 2", dev.SysLocation);
            Assert.True(dev.IsNwTwain);
            Assert.True(dev.IsNwTwainSsl);
            Assert.Equal(8443, dev.NwTwainPortNo);
            // The 12 hex digits of the mac line become the low 48 bits of MacAddress.
            Assert.Equal(0x0011223344ffL, dev.MacAddress);
        }

        // J2, J14: DeviceInfo's searches run without a worker too (a worker of an earlier search
        // is not used), and the system list searches into itself when nothing was copied to it.
        [Fact]
        public void DeviceInfoSearchesWithoutAWorkerAndFillsTheSystemList()
        {
            string oldPort = Environment.GetEnvironmentVariable("NTD_DISCOVERY_PORT");
            using (var device = new DeviceStandIn())
            {
                Environment.SetEnvironmentVariable("NTD_DISCOVERY_PORT", device.DiscoveryPort.ToString());
                try
                {
                    DeviceInfo.SearchDevice();
                    Assert.Equal("Scanner stand-in", Assert.Single(DeviceInfo.List).DeviceNm);
                    DeviceInfo.Clear();
                    DeviceInfo.InitSysDevice();
                    Assert.Equal("Scanner stand-in", Assert.Single(DeviceInfo.SysList).DeviceNm);
                    Assert.Null(DeviceInfo.List);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("NTD_DISCOVERY_PORT", oldPort);
                    // SysClear in finally keeps the static SysList from carrying over into other
                    // tests.
                    DeviceInfo.SysClear();
                }
            }
        }
    }
}
