/*
 * Checks that WebClientUtil converts names to and from bytes in the character set of the code
 * passed in, while the DocParam wrapper encodes with the static EncodValue. Since EncodValue is
 * shared static state, the test sets it first and restores it in a finally block.
 */
using NetworkTWAINWebServerClient;
using NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService;
using Xunit;

namespace NetworkTWAINDriver.Tests
{
    // J19: names are decoded and encoded in the character set of the code given; the name
    // wrappers give the device's (EncodValue, from conMFP).
    public class WebClientUtilTests
    {
        [Fact]
        public void CharsetFollowsTheCodeGivenAndWrappersTakeTheDevices()
        {
            byte[] sjis = { 0x82, 0xA0, 0x93, 0xFA, 0x96, 0x7B };
            byte[] latin1 = { 0x43, 0x61, 0x66, 0xE9 };
            try
            {
                WebClientUtil.EncodValue = 2001;
                Assert.Equal("あ日本", WebClientUtil.EncodingByteString(17, sjis));
                Assert.Equal(sjis, WebClientUtil.EncodingString(17, "あ日本"));
                Assert.Equal("Café", WebClientUtil.EncodingByteString(2001, latin1));
                Assert.Equal(latin1, WebClientUtil.EncodingString(2001, "Café"));
                // Code 0 is expected to decode the same bytes as code 17, even while EncodValue is
                // 2001.
                Assert.Equal("あ日本", WebClientUtil.EncodingByteString(0, sjis));

                var doc = new DocParam();
                doc.docname = "Café";
                // Setting the wrapper's name should yield the same bytes code 2001 gave above,
                // taken from EncodValue.
                Assert.Equal(latin1, ((NetworkTWAINWebServerClient.TWAINImageBox.DocParam)doc.WebServerInstance).docname);
            }
            finally
            {
                // Restoring 0 keeps the static from leaking into later tests.
                WebClientUtil.EncodValue = 0;
            }
        }
    }
}
