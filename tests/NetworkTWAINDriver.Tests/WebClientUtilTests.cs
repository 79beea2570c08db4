using NetworkTWAINWebServerClient;
using Xunit;

namespace NetworkTWAINDriver.Tests
{
    // J19: names are decoded and encoded in the character set chosen by EncodValue.
    public class WebClientUtilTests
    {
        [Fact]
        public void CharsetFollowsEncodValue()
        {
            byte[] sjis = { 0x82, 0xA0, 0x93, 0xFA, 0x96, 0x7B };
            byte[] latin1 = { 0x43, 0x61, 0x66, 0xE9 };
            try
            {
                WebClientUtil.EncodValue = 17;
                Assert.Equal("あ日本", WebClientUtil.EncodingByteString(17, sjis));
                Assert.Equal(sjis, WebClientUtil.EncodingString(17, "あ日本"));
                WebClientUtil.EncodValue = 2001;
                Assert.Equal("Café", WebClientUtil.EncodingByteString(2001, latin1));
                Assert.Equal(latin1, WebClientUtil.EncodingString(2001, "Café"));
                WebClientUtil.EncodValue = 0;
                Assert.Equal("あ日本", WebClientUtil.EncodingByteString(0, sjis));
            }
            finally
            {
                WebClientUtil.EncodValue = 0;
            }
        }
    }
}
