/*
 * Checks CheckUtil's text predicates, byte-length and length bounds, IPv4 and IPv6 parsing and
 * comparison, address-range counting and port probing. Most facts need no outside state. The last
 * one opens two TCP listeners on free ports and stops them in a finally block, so nothing stays
 * bound after a failed assertion.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using NetworkCommonUtility.Class;
using Xunit;

namespace NetworkTWAINDriver.Tests
{
    // J13: CheckUtil text predicates, IP helpers and CheckPort.
    public class CheckUtilTests
    {
        /// <summary>
        /// xUnit builds a new test-class instance for each fact, so no fact sees state that another
        /// left in this CheckUtil.
        /// </summary>
        private readonly CheckUtil cu = new CheckUtil();

        [Fact]
        public void NumericAndRange()
        {
            // IsNumeric accepts digits only: leading zeros pass, while the empty string, a minus
            // sign or any letter fails.
            Assert.True(cu.IsNumeric("007"));
            Assert.False(cu.IsNumeric(""));
            Assert.False(cu.IsNumeric("-1"));
            Assert.False(cu.IsNumeric("1a"));
            // CheckNumRange is inclusive at both ends: with 1..65535 the bounds themselves pass,
            // and 0 and 65536 fail.
            Assert.True(cu.CheckNumRange(1, 1, 65535));
            Assert.True(cu.CheckNumRange(65535, 1, 65535));
            Assert.False(cu.CheckNumRange(65536, 1, 65535));
            Assert.False(cu.CheckNumRange(0, 1, 65535));
        }

        [Fact]
        public void PermittedPathAndFileStrings()
        {
            // IsPermittedString accepts letters, digits, underscore and dot here, but refuses @,
            // square brackets and the backslash.
            Assert.True(cu.IsPermittedString("scan_01.pdf"));
            Assert.False(cu.IsPermittedString("scan@01"));
            Assert.False(cu.IsPermittedString("a[1]b"));
            Assert.False(cu.IsPermittedString("a\\b"));
            // IsPathString accepts empty text and forward slashes, and IsFileString accepts a
            // backslash; both reject an embedded NUL character.
            Assert.True(cu.IsPathString(""));
            Assert.True(cu.IsPathString("dir/sub"));
            Assert.False(cu.IsPathString("dir\0sub"));
            Assert.True(cu.IsFileString("dir\\name.txt"));
            Assert.False(cu.IsFileString("dir/na\0me.txt"));
        }

        [Fact]
        public void AlphaNumericSets()
        {
            // IsAlphaNumeric needs at least one character and only half-width letters and digits:
            // a space, a hyphen or full-width letters make it fail.
            Assert.True(cu.IsAlphaNumeric("abcXYZ09"));
            Assert.False(cu.IsAlphaNumeric("ab c"));
            Assert.False(cu.IsAlphaNumeric("ab-c"));
            Assert.False(cu.IsAlphaNumeric("ａｂ"));
            Assert.False(cu.IsAlphaNumeric(""));
            // IsAlphaNumSp also lets punctuation such as -, _, ! and ~ through, but still not a
            // space.
            Assert.True(cu.IsAlphaNumSp("a-b_c!~"));
            Assert.False(cu.IsAlphaNumSp("a b"));
            // An empty pattern must give no match, although an empty .NET regex would match any
            // text.
            Assert.False(cu.IsRegMatch("abc", ""));
        }

        [Fact]
        public void ByteLengthWideAndHalf()
        {
            // getByteLength counts one byte for each ASCII character.
            Assert.Equal(3, cu.getByteLength("abc"));
            // IsWide holds only when every character is wide and is false for empty text; IsHalf
            // is false for null and for text with any wide character.
            Assert.True(cu.IsWide("あい"));
            Assert.False(cu.IsWide("あa"));
            Assert.False(cu.IsWide(""));
            Assert.True(cu.IsHalf("abc"));
            Assert.False(cu.IsHalf("abcあ"));
            Assert.False(cu.IsHalf(null));
            // CheckByteLength bounds bytes, not characters: two wide characters come to more than
            // 3 bytes and fail 1..3, and 0..0 admits only the empty string.
            Assert.True(cu.CheckByteLength("abc", 1, 3));
            Assert.False(cu.CheckByteLength("ああ", 1, 3));
            Assert.True(cu.CheckByteLength("", 0, 0));
            Assert.False(cu.CheckByteLength("a", 0, 0));
        }

        [Fact]
        public void LengthBounds()
        {
            // CheckLength is inclusive: 8 characters pass 1..8, 9 fail, and empty text fails a
            // minimum of 1.
            Assert.True(cu.CheckLength("abc", 1, 8));
            Assert.True(cu.CheckLength("abcdefgh", 1, 8));
            Assert.False(cu.CheckLength("abcdefghi", 1, 8));
            Assert.False(cu.CheckLength("", 1, 8));
            // null counts as length 0; a negative minimum, or a minimum above the maximum, makes
            // the check fail.
            Assert.True(cu.CheckLength(null, 0, 0));
            Assert.False(cu.CheckLength("a", 0, 0));
            Assert.False(cu.CheckLength("a", -1, 3));
            Assert.False(cu.CheckLength("a", 3, 1));
        }

        [Fact]
        public void IpParseAndCompare()
        {
            // IsIpAddr takes IPv4 and IPv6 with a zone index, but not a host name or an IPv4 octet
            // above 255.
            Assert.True(cu.IsIpAddr("127.0.0.1"));
            Assert.True(cu.IsIpAddr("fe80::1%3"));
            Assert.False(cu.IsIpAddr("localhost"));
            Assert.False(cu.IsIpAddr("300.1.1.1"));
            Assert.Equal(-1, cu.CompIpAddrv4("10.0.0.2", "10.0.0.10"));
            Assert.Equal(1, cu.CompIpAddrv4("10.0.0.10", "9.255.255.255"));
            Assert.Equal(0, cu.CompIpAddrv4("10.0.0.2", "10.0.0.2"));
            // Both texts are parsed before comparing, so two spellings of the IPv6 loopback
            // address are equal.
            Assert.Equal(0, cu.CompIpAddr("::1", "0:0::1"));
            // CompIpAddr compares the addresses, not their text.
            Assert.Equal(-1, cu.CompIpAddr("10.2.0.9", "10.2.0.10"));
            Assert.Equal(1, cu.CompIpAddr("10.2.0.200", "10.2.0.30"));
            // 2001:db8::1:0 has a 1 in the next-to-last group, so it is larger even though its
            // last group is smaller.
            Assert.Equal(-1, cu.CompIpAddr("2001:db8::ff", "2001:db8::1:0"));
            // Text that does not parse counts as 0.0.0.0.
            Assert.Equal(-1, cu.CompIpAddr("no address", "10.0.0.1"));
        }

        [Fact]
        public void AddrCountRanges()
        {
            // The check passes when end - start + 1 is at most the limit: .1 to .10 is 10
            // addresses and passes, while .1 to .11 is 11 and fails.
            Assert.True(cu.CheckAddrCount(10, "192.168.0.1", "192.168.0.10"));
            Assert.False(cu.CheckAddrCount(10, "192.168.0.1", "192.168.0.11"));
            // The order of the two addresses does not matter, and the count runs across the third
            // octet: 0.250..0.255 is 6 addresses and 1.0..1.3 is 4, giving 10.
            Assert.True(cu.CheckAddrCount(10, "192.168.1.3", "192.168.0.250"));
            // 0.1 to 2.1 spans 255 + 256 + 2 = 513 addresses and fails; a different second octet
            // fails as well.
            Assert.False(cu.CheckAddrCount(10, "192.168.0.1", "192.168.2.1"));
            Assert.False(cu.CheckAddrCount(10, "192.168.0.1", "192.169.0.1"));
            // A limit of 0 refuses even a single address, and mixing IPv4 with IPv6 or with
            // unparsable text fails.
            Assert.False(cu.CheckAddrCount(0, "192.168.0.1", "192.168.0.1"));
            Assert.False(cu.CheckAddrCount(10, "192.168.0.1", "::1"));
            Assert.False(cu.CheckAddrCount(10, "192.168.0.1", "x"));
            // For IPv6, fe80::5 to fe80::9 is five addresses, so a limit of 5 passes and 4 fails;
            // addresses that differ above the last group fail.
            Assert.True(cu.CheckAddrCount(5, "fe80::5%2", "fe80::9%2"));
            Assert.False(cu.CheckAddrCount(4, "fe80::5", "fe80::9"));
            Assert.False(cu.CheckAddrCount(5, "fe80::5", "2001:db8::9"));
            Assert.False(cu.CheckAddrCount(5, "2001:db8::5", "2001:db9::5"));
            // The last group is hexadecimal: 0x19 - 0xa = 15.
            Assert.True(cu.CheckAddrCount(16, "2001:db8::a", "2001:db8::19"));
            // Counted inclusively, that range holds 16 addresses, so a limit of 15 refuses it.
            Assert.False(cu.CheckAddrCount(15, "2001:db8::a", "2001:db8::19"));
        }

        [Fact]
        public void CheckPortReportsListeningPort()
        {
            TcpListener used = new TcpListener(IPAddress.Loopback, 0);
            TcpListener any = new TcpListener(IPAddress.Any, 0);
            used.Start();
            any.Start();
            try
            {
                int port = ((IPEndPoint)used.LocalEndpoint).Port;
                Assert.Equal(new List<int> { port }, cu.CheckPort("127.0.0.1", new List<int> { port }));
                Assert.Null(cu.CheckPort("127.0.0.2", new List<int> { port }));
                // The overload without an address must still report the port, possibly among
                // others.
                Assert.Contains(port, cu.CheckPort(new List<int> { port }));
                // A listener on every address holds the port on each of them.
                int anyPort = ((IPEndPoint)any.LocalEndpoint).Port;
                Assert.Equal(new List<int> { anyPort }, cu.CheckPort("127.0.0.2", new List<int> { anyPort }));
            }
            finally
            {
                // Stopping both listeners in finally frees their ports even when an assertion
                // throws.
                used.Stop();
                any.Stop();
            }
        }
    }
}
