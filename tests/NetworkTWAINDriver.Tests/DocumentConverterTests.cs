using System;
using System.Drawing;
using System.IO;
using System.Text;
using NetworkTWAINDriver.NetworkTWAINDriverDocumentConverter;
using Xunit;

namespace NetworkTWAINDriver.Tests
{
    public class DocumentConverterTests
    {
        // J16: page count and page 2 of a 2-page TIFF (the device stand-in's sample; tests run in
        // out/) as a .bmp, by handle and by file name.
        [Fact]
        public void ConvertsPageTwoToBmpByHandleAndByName()
        {
            const string src = "../stubs/device/sample/1_Scans/two-pages.tif";
            string byHandle = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".bmp");
            string byName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".bmp");
            using (DocumentConverter dc = new DocumentConverter("log.txt"))
            {
                Assert.Equal(2u, dc.FioGetPageNums(src));
                dc.FileOpen(src);
                Assert.Equal(2u, dc.FioGetPageNumsHandle());
                Assert.Equal(0, dc.FileConvertToBMPHandle(byHandle, 2, 0));
                dc.FileClose();
                Assert.Equal(0, dc.FileConvertToBMP(src, byName, 2, 0));
            }
            byte[] bmp = File.ReadAllBytes(byHandle);
            Assert.Equal(bmp, File.ReadAllBytes(byName));
            File.Delete(byName);
            // file header, then 40-byte info header: size = offset of the rows + padded rows
            int width = BitConverter.ToInt32(bmp, 18), height = BitConverter.ToInt32(bmp, 22);
            int bits = BitConverter.ToUInt16(bmp, 28);
            Assert.Equal("BM", Encoding.ASCII.GetString(bmp, 0, 2));
            Assert.Equal(bmp.Length, BitConverter.ToInt32(bmp, 2));
            Assert.Equal(14 + 40 + (bits < 24 ? 4 << bits : 0), BitConverter.ToInt32(bmp, 10));
            Assert.Equal(bmp.Length, BitConverter.ToInt32(bmp, 10) + (width * bits + 31) / 32 * 4 * height);
            using (System.Drawing.Bitmap page = new System.Drawing.Bitmap(byHandle))
            {
                Assert.Equal(new Size(320, 240), page.Size);
                Color c = page.GetPixel(90, 120);   // page 2 has a red square there, page 1 a blue disc
                Assert.True(c.R > 128 && c.B < 64);
            }
            File.Delete(byHandle);
        }
    }
}
