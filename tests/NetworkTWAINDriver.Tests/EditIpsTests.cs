/*
 * Checks DeviceUtil.EditIps, which turns tab- or newline-separated address text into tab-joined
 * strings and returns null when no valid entry remains.
 */
using System.Collections.Generic;
using System.Linq;
using NetworkCommonUtility.Device;
using Xunit;

namespace NetworkTWAINDriver.Tests
{
    // J14: EditIps splits on tabs and newlines, skips invalid entries and groups ten to a string.
    public class EditIpsTests
    {
        [Fact]
        public void GroupsValidAddressesTenToAString()
        {
            // Twelve addresses with one bad entry among them give two strings: the first ten, then
            // the last two.
            string[] ips = Enumerable.Range(1, 12).Select(i => "127.0.0." + i).ToArray();
            string input = string.Join("\t", ips.Take(6)) + "\tbad\n" + string.Join("\n", ips.Skip(6));
            Assert.Equal(new List<string> { string.Join("\t", ips.Take(10)), string.Join("\t", ips.Skip(10)) },
                         DeviceUtil.EditIps(input));
            // IPv6 entries come back normalised: 0:0::1 as ::1, and fe80::1 with the zone %0
            // added.
            Assert.Equal(new List<string> { "::1\tfe80::1%0" }, DeviceUtil.EditIps("0:0::1\nnope\tfe80::1"));
            Assert.Null(DeviceUtil.EditIps(null));
            Assert.Null(DeviceUtil.EditIps("x\ty"));
        }
    }
}
