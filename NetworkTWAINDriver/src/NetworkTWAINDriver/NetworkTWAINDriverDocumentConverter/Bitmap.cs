/*
 * Turns a packed device-independent bitmap (DIB) into a .bmp file by writing a 14-byte file header
 * in front of it. A DIB here is a 40-byte info header, an optional color table and the pixel rows.
 * The in-memory path works out the DIB size from its header and checks that size against the
 * global memory block when one backs the pointer. It then writes the file header followed by the
 * DIB. The file path reads the whole source file and writes the file header followed by those
 * bytes unchanged. Both paths build the header by marshaling a packed struct into a byte array and
 * rethrow any failure to the caller, which maps it to an error code.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
namespace NetworkTWAINDriver
{
    namespace NetworkTWAINDriverDocumentConverter
    {
        class Bitmap
        {
            // BitMap
            //// -----------------構造体定義-----------------
            ///* BitmapFile*/
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private struct BITMAPFILEHEADER
            {
                /// <summary>
                /// Pack = 1 keeps this struct at the 14 bytes of the on-disk header (2+4+2+2+4);
                /// default alignment would pad before bfSize and shift every later field.
                /// </summary>
                public ushort bfType;
                public uint   bfSize;
                public ushort bfReserved1;
                public ushort bfReserved2;
                public uint   bfOffBits;
            };
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private struct BITMAPINFOHEADER
            {
                /// <summary>
                /// This is the same 40-byte layout that starts a DIB, so a pointer to the start of
                /// a DIB can be read directly as this struct.
                /// </summary>
                public uint   biSize;
                public Int32  biWidth;
                public Int32  biHeight;
                public ushort biPlanes;
                public ushort biBitCount;
                public uint   biCompression;
                public uint   biSizeImage;
                public int    biXPelsPerMeter;
                public int    biYPelsPerMeter;
                public uint   biClrUsed;
                public uint   biClrImportant;
            };
            /// <summary>
            /// Only these four bit depths are matched by the switches below; any other value leaves
            /// the color table and row sizes at 0.
            /// </summary>
            private enum BMP_BITCOUNT
            {
                BMP_MONO = 1,
                BMP_16COLOR = 4,
                BMP_256COLOR = 8,
                BMP_FULLCOLOR = 24
            };
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private struct RGBQUAD
            {
                /// <summary>
                /// One 4-byte color table entry, so the table size is 4 times the entry count (2
                /// entries for 1-bit images give 8 bytes).
                /// </summary>
                public byte rgbBlue;
                public byte rgbGreen;
                public byte rgbRed;
                public byte rgbReserved;
            };

            //---------------------------------------------------
            //API定義
            //---------------------------------------------------
            [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]  
            static extern IntPtr CreateFile(string IpFileName, UInt32 dwDesiredAccess, UInt32 dwShareMode, 
                IntPtr IpSecurityAttributes, UInt32 dwcreationDisposition,UInt32 dwFlagsAndAttributes, IntPtr hTemplateFile);

            /// <summary>
            /// Lets the DIB be written straight from unmanaged memory to the stream's OS handle,
            /// with no copy into a managed array.
            /// </summary>
            [DllImport("Kernel32.dll", SetLastError = true)]  
            static extern bool WriteFile(IntPtr handle, IntPtr buffer, UInt32 NumberOfBytesToWrite, out UInt32 NumberOfBytesWritten, IntPtr overlapped);

            [DllImport("kernel32.dll")]
            static extern IntPtr GlobalHandle(IntPtr pMem);

            [DllImport("kernel32.dll")]
            static extern UIntPtr GlobalSize(IntPtr hMem);

            //---------------------------------------------------
            //DIB->BMP変換(file)
            //---------------------------------------------------
            public static unsafe void ConvertDIBMemtoBMPFile(IntPtr srcMem,  string dstFile)
            {
                try{
                    ///* Bitmapﾌｧｲﾙﾍｯﾀﾞ */
                    BITMAPFILEHEADER fh = new BITMAPFILEHEADER();                   
                    ///* 画像データﾊﾞｲﾄ数取得 */
                    int memSize=0;
                    int colTbSize = 0;
                    // The header is read in place, so the caller must pass the start of a locked
                    // DIB, as DocumentConverter does after GlobalLock.
                    BITMAPINFOHEADER* pif = (BITMAPINFOHEADER*)srcMem;
                    // A negative width would make the row size negative. Height may be negative
                    // (rows stored top-down) and is taken as its absolute value below.
                    if (pif->biWidth < 0)
                    {
                        throw new InvalidDataException("Invalid bitmap width");
                    }
                    ///* ｶﾗｰﾃｰﾌﾞﾙｻｲｽﾞ */
                    checked
                    {
                        // Row bytes before padding depend on bit depth. 1-bit rounds bits up to
                        // whole bytes, 4-bit rounds pixels up to pairs, 8-bit uses one byte per
                        // pixel and 24-bit uses three. Example: width 100 at 1 bit gives (100+7)/8
                        // = 13 bytes and an 8-byte table.
                        switch (pif->biBitCount)
                        {
                            case (ushort)BMP_BITCOUNT.BMP_MONO:
                                colTbSize = sizeof(RGBQUAD) * 2;
                                memSize = (pif->biWidth + 7) / 8;
                                break;
                            case (ushort)BMP_BITCOUNT.BMP_16COLOR:
                                colTbSize = sizeof(RGBQUAD) * 16;
                                memSize = (pif->biWidth + 1) / 2;
                                break;
                            case (ushort)BMP_BITCOUNT.BMP_256COLOR:
                                colTbSize = sizeof(RGBQUAD) * 256;
                                memSize = pif->biWidth;
                                break;
                            case (ushort)BMP_BITCOUNT.BMP_FULLCOLOR:
                                memSize = pif->biWidth * 3;
                                break;
                        }
                    }
                    ///* 画像メモリを4Byte境界に補正 */
                    memSize = checked(((memSize + 3) / 4) * 4);
                    ///* 画像データ数取得 */
                    memSize = checked(memSize * Math.Abs(pif->biHeight));
                    // Rows are padded to multiples of 4 bytes and multiplied by the height.
                    // Checked arithmetic makes overflow throw instead of wrapping. Continuing the
                    // example with height 50: 13 pads to 16, times 50 is 800, so the DIB is 40 + 8
                    // + 800 = 848 bytes.
                    int dibSize = checked(sizeof(BITMAPINFOHEADER) + colTbSize + memSize);
                    // GlobalHandle maps the pointer back to its global block so GlobalSize can
                    // bound the DIB; if no block is found, the result is zero and the bound is
                    // skipped.
                    IntPtr hSrcMem = GlobalHandle(srcMem);
                    // WriteFile below reads dibSize bytes straight from srcMem, so a DIB larger
                    // than its block is refused here.
                    if (hSrcMem != IntPtr.Zero && (ulong)dibSize > GlobalSize(hSrcMem).ToUInt64())
                    {
                        throw new InvalidDataException("Bitmap size exceeds source memory");
                    }
                    ///* Bitmapﾌｧｲﾙﾍｯﾀﾞ設定 */
                    fh.bfType = (ushort)(('B') | (((byte)('M')) << 8));
                    fh.bfReserved1 = 0;
                    fh.bfReserved2 = 0;
                    // The file size counts the 14-byte file header plus the DIB (862 in the
                    // example). The pixel offset skips both headers and the table: 14 + 40 + 8 =
                    // 62.
                    fh.bfSize = (uint)checked(sizeof(BITMAPFILEHEADER) + dibSize);
                    fh.bfOffBits = (uint)(sizeof(BITMAPFILEHEADER) + sizeof(BITMAPINFOHEADER) + colTbSize);
                    byte[] fileHeaderBytes = new byte[Marshal.SizeOf(fh)];
                    fixed (byte* pFileHeader = &fileHeaderBytes[0])
                    {
                        Marshal.StructureToPtr(fh, (IntPtr)pFileHeader, false);
                    }
                    ////---------------------
                    //// ﾌｧｲﾙ、Bitmapﾌｧｲﾙｵｰﾌﾟﾝ
                    ////---------------------
                    UInt32 ret = 0;
                    using (FileStream fileStream = new FileStream(dstFile, FileMode.Create))
                    {
                        // FileMode.Create replaces any existing destination. The header goes
                        // through the stream, and reading SafeFileHandle flushes it first, so the
                        // DIB written to the raw handle follows it. A DIB not written in full
                        // throws, and the stream is closed on every path.
                        fileStream.Write(fileHeaderBytes, 0, fileHeaderBytes.Length);    //ﾌｧｲﾙﾍｯﾀﾞ 
                        if (!WriteFile(fileStream.SafeFileHandle.DangerousGetHandle(),srcMem, (uint)dibSize,out ret,IntPtr.Zero) || ret != (uint)dibSize)
                        {
                            throw new IOException("Bitmap data not written");
                        }
                        fileStream.Close();
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }        
                return;
            }
            //------------------------------------
            // DIB->BMP(file)
            //------------------------------------
            public static unsafe void ConvertDIBFiletoBMPFile(string srcFile, string dstFile)
            {
                // Treats the source file as a bare DIB with no file header; its whole content is
                // copied behind a newly built 14-byte file header.
                try
                {
                    //ﾌｧｲﾙ-読込み
                    byte[] dibBytes;
                    using (FileStream fileStream = new FileStream(srcFile, FileMode.Open))
                    {
                        dibBytes = new byte[fileStream.Length];
                        fileStream.Read(dibBytes, 0, (int)fileStream.Length);
                        fileStream.Close();
                    }
                    // The bytes are read below through an info-header pointer, so files shorter
                    // than 40 bytes throw before that read.
                    if (dibBytes.Length < sizeof(BITMAPINFOHEADER))
                    {
                        throw new InvalidDataException("Invalid bitmap header");
                    }
                    //ﾌｧｲﾙ展開
                    BITMAPFILEHEADER fh = new BITMAPFILEHEADER();
                    int imgSize = 0;
                    int colTbSize = 0;
                    fixed (byte * pDib = &dibBytes[0]){
                        BITMAPINFOHEADER* pif = (BITMAPINFOHEADER*)pDib;   
                        ///* 画像データﾊﾞｲﾄ数取得 */
                        if (pif->biWidth < 0)
                        {
                            throw new InvalidDataException("Invalid bitmap width");
                        }
                        // Row bytes before padding follow the bit depth: (bits per row + 7) / 8.
                        imgSize = checked((pif->biWidth * pif->biBitCount + 7) / 8);
                        ///* 画像メモリを4Byte境界に補正 */
                        imgSize = checked(((imgSize+3) / 4) * 4);
                        ///* 画像データ数取得 */
                        imgSize = checked(imgSize * Math.Abs(pif->biHeight));
                        ///* ｶﾗｰﾃｰﾌﾞﾙｻｲｽﾞ */
                        switch(pif->biBitCount)
                        {
                            // The color table is 8, 64 or 1024 bytes for 1, 4 and 8 bits; 24-bit
                            // and unlisted depths add none.
                            case (ushort)BMP_BITCOUNT.BMP_MONO:
                                colTbSize = sizeof(RGBQUAD) * 2;
                                break;
                            case (ushort)BMP_BITCOUNT.BMP_16COLOR:
                                colTbSize = sizeof(RGBQUAD) * 16;
                                break;
                            case (ushort)BMP_BITCOUNT.BMP_256COLOR:
                                colTbSize = sizeof(RGBQUAD) * 256;
                                break;
                            case (ushort)BMP_BITCOUNT.BMP_FULLCOLOR:
                                break;
                        }
                    }
                    ///* Bitmapﾌｧｲﾙﾍｯﾀﾞ設定 */
                    fh.bfType = (ushort)(('B') | (((byte)('M')) << 8));
                    fh.bfReserved1 = 0;
                    fh.bfReserved2 = 0;
                    fh.bfSize = (uint)checked(sizeof(BITMAPFILEHEADER) + sizeof(BITMAPINFOHEADER) + colTbSize + imgSize);
                    // Pixel data offset: 14 + 40 plus the table, e.g. 14 + 40 + 1024 = 1078 for an
                    // 8-bit image.
                    fh.bfOffBits = (uint)(sizeof(BITMAPFILEHEADER) + sizeof(BITMAPINFOHEADER) + colTbSize);
                    //構造体をbyte配列化
                    byte[] fileHeaderBytes = new byte[Marshal.SizeOf(fh)];
                    fixed (byte* pFileHeader = &fileHeaderBytes[0])
                    {
                        Marshal.StructureToPtr(fh, (IntPtr)pFileHeader, true);
                    }
                    ////---------------------
                    //// ﾌｧｲﾙ、Bitmapﾌｧｲﾙｵｰﾌﾟﾝ
                    ////---------------------
                    using (FileStream fileStream = new FileStream(dstFile, FileMode.Create))
                    {
                        fileStream.Write(fileHeaderBytes, 0, fileHeaderBytes.Length);    //ﾌｧｲﾙﾍｯﾀﾞ
                        // The source bytes follow the file header unchanged, so the output is the
                        // input file plus 14 bytes.
                        fileStream.Write(dibBytes, 0, dibBytes.Length);  //画像
                        fileStream.Close();
                    }
                }
                catch (System.Exception ex)
                {
                    throw ex;
                }
                return;
            }
        }
    }
}
