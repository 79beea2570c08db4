using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace NetworkTWAINDriver.Tests
{
    // Runs the device stand-in (stubs/device/device.py) on a copy of its sample folder, on 127.0.0.1.
    // Port 0 takes a free port (HTTP: TCP, discovery: UDP). Dispose stops it and deletes the copy.
    public sealed class DeviceStandIn : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        public readonly int Port;
        public readonly int DiscoveryPort;
        readonly Process process;

        public DeviceStandIn(int port = 0, int discoveryPort = 0)
        {
            // Tests run in out/, so the repository is the parent of the test assembly's folder.
            string repo = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetFullPath(typeof(DeviceStandIn).Assembly.Location)));
            CopyFolder(Path.Combine(repo, "stubs", "device", "sample"), Folder);
            Port = port != 0 ? port : FreePort(SocketType.Stream, ProtocolType.Tcp);
            DiscoveryPort = discoveryPort != 0 ? discoveryPort : FreePort(SocketType.Dgram, ProtocolType.Udp);
            var info = new ProcessStartInfo("python3", string.Format("\"{0}\" --port {1} --folder \"{2}\" --discovery-port {3}",
                Path.Combine(repo, "stubs", "device", "device.py"), Port, Folder, DiscoveryPort));
            info.UseShellExecute = false;
            info.RedirectStandardError = true;
            process = Process.Start(info);
            // The stand-in prints its start line once its sockets listen (a port already taken makes
            // it exit instead, so another server on that port is never taken for it).
            var ready = new ManualResetEvent(false);
            process.ErrorDataReceived += (sender, e) => { if (e.Data != null && e.Data.StartsWith("device stand-in:")) ready.Set(); };
            process.BeginErrorReadLine();
            if (!ready.WaitOne(10000))
            {
                Dispose();
                throw new InvalidOperationException("device stand-in did not start on port " + Port);
            }
        }

        static int FreePort(SocketType type, ProtocolType protocol)
        {
            using (var s = new Socket(AddressFamily.InterNetwork, type, protocol))
            {
                s.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                return ((IPEndPoint)s.LocalEndPoint).Port;
            }
        }

        static void CopyFolder(string src, string dst)
        {
            Directory.CreateDirectory(dst);
            foreach (string f in Directory.GetFiles(src)) File.Copy(f, Path.Combine(dst, Path.GetFileName(f)));
            foreach (string d in Directory.GetDirectories(src)) CopyFolder(d, Path.Combine(dst, Path.GetFileName(d)));
        }

        public void Dispose()
        {
            if (!process.HasExited) process.Kill();
            process.WaitForExit();
            Directory.Delete(Folder, true);
        }
    }
}
