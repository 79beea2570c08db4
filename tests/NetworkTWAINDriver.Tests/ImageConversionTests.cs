using System.IO;
using System.Text;
using NetworkCommonUtility.ImageConversion;
using Xunit;

namespace NetworkTWAINDriver.Tests
{
    public class ImageConversionTests
    {
        // J15: a 2-page TIFF (the device stand-in's sample; tests run in out/) converted to PDF.
        [Fact]
        public void FileConvertToPdfWritesPdf()
        {
            string dst = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            using (ImageConversionUtil util = new ImageConversionUtil("log.txt"))
            {
                util.FileConvert("../stubs/device/sample/1_Scans/two-pages.tif", dst, true, false);
            }
            byte[] pdf = File.ReadAllBytes(dst);
            File.Delete(dst);
            Assert.Equal("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
        }
    }
}
