/* Stand-in for FioDll.dll, the imaging library behind DocumentConverter (001) and
 * ImageConversionUtil (003). It hands the work on to libtiff: it opens TIFF files (multi-page
 * too), counts their pages, renders a page (numbered from 1) as a packed DIB in a global-memory
 * block (globalmem.h, freed through the kernel32 stand-in) and converts a file to PDF or to its
 * own format. Other sources answer the DOCMENT_ERROR_ID codes. Paths arrive as bytes; '\' is
 * read as '/'. The colour, mono, JPEG-quality and naming options of DVAPI_FioCnvFile are taken
 * and not used. */
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <tiffio.h>
#include "globalmem.h"

#define FIO_OK            0
#define FIO_FILENAME_ERR  (-1)   /* ID_FINAM_ERROR: missing file or not a TIFF */
#define FIO_PAGE_ERR      (-2)   /* ID_GETPAGE_ERROR */
#define FIO_DIB_ERR       (-3)   /* ID_DIBCONVERT_ERROR */
#define FIO_UNKNOWN_ERR   (-5)   /* ID_UNKNOWN_ERROR */

#define FMT_TIFF     1           /* the format code DVAPI_FioGetFileInfo reports */
#define FMT_PDF      8
#define FMT_AS_ORIG  9

/* Copies a path, reading '\\' as '/'. */
static void unix_path(const char *in, char *out, size_t size)
{
    size_t i;
    for (i = 0; in && in[i] && i < size - 1; i++)
        out[i] = in[i] == '\\' ? '/' : in[i];
    out[i] = 0;
}

static TIFF *open_tiff(const char *src)
{
    char path[4096];
    unix_path(src, path, sizeof(path));
    return TIFFOpen(path, "r");
}

int32_t DVAPI_Init(const char *logFile)
{
    (void)logFile;
    TIFFSetWarningHandler(NULL);
    TIFFSetErrorHandler(NULL);
    return FIO_OK;
}

void DVAPI_Exit(void)
{
}

uint32_t DVAPI_FioOpenFile(const char *src, TIFF **hFile, uint32_t *pages)
{
    TIFF *t = open_tiff(src);
    if (!t) return (uint32_t)FIO_FILENAME_ERR;
    *hFile = t;
    *pages = TIFFNumberOfDirectories(t);
    return FIO_OK;
}

uint32_t DVAPI_FioCloseFile(TIFF *hFile)
{
    if (!hFile) return (uint32_t)FIO_FILENAME_ERR;
    TIFFClose(hFile);
    return FIO_OK;
}

uint32_t DVAPI_FioGetPageNumsByHandle(TIFF *hFile, uint32_t *pages)
{
    if (!hFile) return (uint32_t)FIO_FILENAME_ERR;
    *pages = TIFFNumberOfDirectories(hFile);
    return FIO_OK;
}

int32_t DVAPI_FioGetPageNums(const char *src, uint32_t *pages)
{
    TIFF *t = open_tiff(src);
    if (!t) return FIO_FILENAME_ERR;
    *pages = TIFFNumberOfDirectories(t);
    TIFFClose(t);
    return FIO_OK;
}

int32_t DVAPI_FioGetFileInfo(const char *src, int32_t *format, int32_t *pages)
{
    TIFF *t = open_tiff(src);
    if (!t) return FIO_FILENAME_ERR;
    *format = FMT_TIFF;
    *pages = (int32_t)TIFFNumberOfDirectories(t);
    TIFFClose(t);
    return FIO_OK;
}

/* Renders page pg (from 1) of t as a packed DIB: 40-byte BITMAPINFOHEADER, colour table, rows
 * bottom-up padded to 4 bytes. Grey and palette pages of 1, 4 or 8 bits keep their depth; any
 * other page becomes 24-bit through libtiff's RGBA reader. Returns the global handle or NULL. */
static void *read_dib(TIFF *t, int pg, int32_t *err)
{
    uint32_t w = 0, h = 0;
    uint16_t bps = 1, spp = 1, planar = PLANARCONFIG_CONTIG, photo = PHOTOMETRIC_MINISWHITE;
    uint16_t unit = RESUNIT_INCH;
    float xres = 0, yres = 0;
    int bits, ncol, y;
    size_t stride;
    uint8_t *dib, *bits0;
    void *hmem;

    if (pg < 1 || !TIFFSetDirectory(t, (tdir_t)(pg - 1))) { *err = FIO_PAGE_ERR; return NULL; }
    TIFFGetField(t, TIFFTAG_IMAGEWIDTH, &w);
    TIFFGetField(t, TIFFTAG_IMAGELENGTH, &h);
    TIFFGetFieldDefaulted(t, TIFFTAG_BITSPERSAMPLE, &bps);
    TIFFGetFieldDefaulted(t, TIFFTAG_SAMPLESPERPIXEL, &spp);
    TIFFGetFieldDefaulted(t, TIFFTAG_PLANARCONFIG, &planar);
    TIFFGetField(t, TIFFTAG_PHOTOMETRIC, &photo);
    TIFFGetField(t, TIFFTAG_XRESOLUTION, &xres);
    TIFFGetField(t, TIFFTAG_YRESOLUTION, &yres);
    TIFFGetFieldDefaulted(t, TIFFTAG_RESOLUTIONUNIT, &unit);

    bits = ((spp == 1 || planar == PLANARCONFIG_CONTIG) && !TIFFIsTiled(t) &&
            (bps == 1 || bps == 4 || bps == 8) &&
            (photo == PHOTOMETRIC_MINISWHITE || photo == PHOTOMETRIC_MINISBLACK ||
             photo == PHOTOMETRIC_PALETTE)) ? bps : 24;
    ncol = bits == 24 ? 0 : 1 << bits;
    stride = (((size_t)w * bits + 31) / 32) * 4;
    hmem = w && h ? gm_alloc(40 + 4 * (size_t)ncol + stride * h) : NULL;
    if (!hmem) { *err = FIO_DIB_ERR; return NULL; }
    dib = gm_lock(hmem);
    bits0 = dib + 40 + 4 * ncol;

    /* BITMAPINFOHEADER, little-endian */
    {
        double m = unit == RESUNIT_CENTIMETER ? 100.0 : unit == RESUNIT_INCH ? 100.0 / 2.54 : 0;
        int32_t hd[10] = { 40, (int32_t)w, (int32_t)h, 1 | (bits << 16), 0, (int32_t)(stride * h),
                           (int32_t)(xres * m + 0.5), (int32_t)(yres * m + 0.5), 0, 0 };
        memcpy(dib, hd, 40);
    }

    if (bits != 24) {
        uint16_t *r, *g, *b;
        int i;
        if (photo == PHOTOMETRIC_PALETTE && !TIFFGetField(t, TIFFTAG_COLORMAP, &r, &g, &b)) {
            gm_unlock(hmem); gm_free(hmem); *err = FIO_DIB_ERR; return NULL;
        }
        for (i = 0; i < ncol; i++) {
            uint8_t *q = dib + 40 + 4 * i;
            if (photo == PHOTOMETRIC_PALETTE) {
                q[0] = b[i] >> 8; q[1] = g[i] >> 8; q[2] = r[i] >> 8;
            } else {
                int v = i * 255 / (ncol - 1);
                q[0] = q[1] = q[2] = (uint8_t)(photo == PHOTOMETRIC_MINISWHITE ? 255 - v : v);
            }
        }
        /* the first sample of each pixel (extra samples such as alpha are dropped) */
        uint8_t *line = _TIFFmalloc(TIFFScanlineSize(t));
        uint32_t x, mask = (1u << bits) - 1;
        for (y = 0; line && y < (int)h && TIFFReadScanline(t, line, (uint32_t)y, 0) >= 0; y++) {
            uint8_t *row = bits0 + stride * (h - 1 - y);
            for (x = 0; x < w; x++) {
                size_t in = (size_t)x * spp * bits, out = (size_t)x * bits;
                uint32_t v = (line[in >> 3] >> (8 - bits - (in & 7))) & mask;
                row[out >> 3] |= (uint8_t)(v << (8 - bits - (out & 7)));
            }
        }
        _TIFFfree(line);
    } else {
        uint32_t *rgba = _TIFFmalloc((tmsize_t)w * h * 4);
        uint32_t x;
        y = -1;
        if (rgba && TIFFReadRGBAImageOriented(t, w, h, rgba, ORIENTATION_BOTLEFT, 0)) {
            for (y = 0; y < (int)h; y++)
                for (x = 0; x < w; x++) {
                    uint32_t p = rgba[(size_t)y * w + x];
                    uint8_t *q = bits0 + stride * y + 3 * x;
                    q[0] = TIFFGetB(p); q[1] = TIFFGetG(p); q[2] = TIFFGetR(p);
                }
        }
        _TIFFfree(rgba);
    }
    gm_unlock(hmem);
    if (y < (int)h) { gm_free(hmem); *err = FIO_DIB_ERR; return NULL; }
    *err = FIO_OK;
    return hmem;
}

uint32_t DVAPI_FioReadDibToMemByHandle(TIFF *hFile, int32_t pg, uint32_t *pages, void **hDib)
{
    int32_t err;
    if (!hFile) return (uint32_t)FIO_FILENAME_ERR;
    *pages = TIFFNumberOfDirectories(hFile);
    *hDib = read_dib(hFile, pg, &err);
    return (uint32_t)err;
}

int32_t DVAPI_FioReadDibToMem(const char *src, int32_t pg, uint32_t *pages, void **hDib)
{
    int32_t err;
    TIFF *t = open_tiff(src);
    if (!t) return FIO_FILENAME_ERR;
    *pages = TIFFNumberOfDirectories(t);
    *hDib = read_dib(t, pg, &err);
    TIFFClose(t);
    return err;
}

/* Writes every page as one uncompressed image per PDF page: 24-bit pages as DeviceRGB, the
 * others as Indexed over their colour table. Page size follows the resolution (72 dpi if none). */
static int32_t write_pdf(TIFF *t, FILE *f)
{
    int n = TIFFNumberOfDirectories(t), pg, i;
    long *off = calloc(3 + 3 * (size_t)n, sizeof(long));
    int32_t err = FIO_OK;
    long xref;

    fprintf(f, "%%PDF-1.4\n");
    off[1] = ftell(f);
    fprintf(f, "1 0 obj\n<< /Type /Catalog /Pages 2 0 R >>\nendobj\n");
    off[2] = ftell(f);
    fprintf(f, "2 0 obj\n<< /Type /Pages /Count %d /Kids [", n);
    for (pg = 0; pg < n; pg++) fprintf(f, " %d 0 R", 3 + 3 * pg);
    fprintf(f, " ] >>\nendobj\n");

    for (pg = 0; pg < n && err == FIO_OK; pg++) {
        int obj = 3 + 3 * pg, y;
        void *h = read_dib(t, pg + 1, &err);
        uint8_t *dib;
        int32_t w, ht, xr, yr;
        int bits, ncol;
        size_t stride, row;
        double pw, ph;
        char cs[16 + 6 * 256 + 8];
        if (!h) break;
        dib = gm_lock(h);
        memcpy(&w, dib + 4, 4); memcpy(&ht, dib + 8, 4);
        memcpy(&xr, dib + 24, 4); memcpy(&yr, dib + 28, 4);
        bits = dib[14];
        ncol = bits == 24 ? 0 : 1 << bits;
        stride = (((size_t)w * bits + 31) / 32) * 4;
        row = ((size_t)w * bits + 7) / 8;
        pw = xr > 0 ? w * 72.0 / (xr * 0.0254) : w;
        ph = yr > 0 ? ht * 72.0 / (yr * 0.0254) : ht;

        if (ncol) {
            int k = sprintf(cs, "[/Indexed /DeviceRGB %d <", ncol - 1);
            for (i = 0; i < ncol; i++) {
                uint8_t *q = dib + 40 + 4 * i;
                k += sprintf(cs + k, "%02X%02X%02X", q[2], q[1], q[0]);
            }
            strcpy(cs + k, ">]");
        } else {
            strcpy(cs, "/DeviceRGB");
        }

        off[obj] = ftell(f);
        fprintf(f, "%d 0 obj\n<< /Type /Page /Parent 2 0 R /MediaBox [0 0 %.2f %.2f] "
                "/Resources << /XObject << /Im0 %d 0 R >> >> /Contents %d 0 R >>\nendobj\n",
                obj, pw, ph, obj + 2, obj + 1);
        {
            char content[128];
            int len = sprintf(content, "q %.2f 0 0 %.2f 0 0 cm /Im0 Do Q\n", pw, ph);
            off[obj + 1] = ftell(f);
            fprintf(f, "%d 0 obj\n<< /Length %d >>\nstream\n%sendstream\nendobj\n",
                    obj + 1, len, content);
        }
        off[obj + 2] = ftell(f);
        fprintf(f, "%d 0 obj\n<< /Type /XObject /Subtype /Image /Width %d /Height %d "
                "/ColorSpace %s /BitsPerComponent %d /Length %zu >>\nstream\n",
                obj + 2, w, ht, cs, ncol ? bits : 8, row * ht);
        for (y = ht - 1; y >= 0; y--) {
            uint8_t *src = dib + 40 + 4 * ncol + stride * y;
            if (ncol) {
                fwrite(src, 1, row, f);
            } else {
                int x;
                for (x = 0; x < w; x++) {
                    putc(src[3 * x + 2], f); putc(src[3 * x + 1], f); putc(src[3 * x], f);
                }
            }
        }
        fprintf(f, "\nendstream\nendobj\n");
        gm_unlock(h);
        gm_free(h);
    }

    xref = ftell(f);
    fprintf(f, "xref\n0 %d\n0000000000 65535 f \n", 3 + 3 * n);
    for (i = 1; i < 3 + 3 * n; i++) fprintf(f, "%010ld 00000 n \n", off[i]);
    fprintf(f, "trailer\n<< /Size %d /Root 1 0 R >>\nstartxref\n%ld\n%%%%EOF\n", 3 + 3 * n, xref);
    free(off);
    return err;
}

int32_t DVAPI_FioCnvFile(const char *src, const char *dst, int32_t format, int32_t clrComp,
                         int32_t monoComp, int32_t jQuality, int32_t seqFname)
{
    char path[4096];
    int32_t err = FIO_OK;
    TIFF *t;
    FILE *f;
    (void)clrComp; (void)monoComp; (void)jQuality; (void)seqFname;

    if (format != FMT_PDF && format != FMT_TIFF && format != FMT_AS_ORIG) return FIO_UNKNOWN_ERR;
    t = open_tiff(src);
    if (!t) return FIO_FILENAME_ERR;
    unix_path(dst, path, sizeof(path));
    f = fopen(path, "wb");
    if (!f) { TIFFClose(t); return FIO_FILENAME_ERR; }

    if (format == FMT_PDF) {
        err = write_pdf(t, f);
    } else {
        /* The source is already in its own format: its bytes go out unchanged. */
        char buf[65536];
        size_t n;
        FILE *in = fopen(TIFFFileName(t), "rb");
        if (!in) err = FIO_FILENAME_ERR;
        while (in && (n = fread(buf, 1, sizeof(buf), in)) > 0) fwrite(buf, 1, n, f);
        if (in) fclose(in);
    }
    TIFFClose(t);
    if (fclose(f) != 0 && err == FIO_OK) err = FIO_UNKNOWN_ERR;
    return err;
}
