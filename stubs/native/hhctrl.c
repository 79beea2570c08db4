/* Stand-in for hhctrl.ocx (HTML Help, a host program on Windows), for Mono on Linux.
 * HtmlHelpA / HtmlHelpW report each request on standard error instead of showing a window:
 * for HH_DISPLAY_TEXT_POPUP the help file, topic id and popup position, for other commands the
 * command. No window is made, so they return 0. */
#include <stdint.h>
#include <stdio.h>

#define HH_DISPLAY_TEXT_POPUP 0x0E

/* HH_POPUP as Mono marshals PopupHelper's class: hinst is an int there, HH_Point and HH_Rect
 * are laid inline, the strings are UTF-16 pointers (64 bytes on 64-bit). */
typedef struct {
    int cbStruct, hinst;
    unsigned idString;
    const uint16_t *pszText;
    struct { int x, y; } pt;
    int clrForeground, clrBackground;
    struct { int left, top, right, bottom; } rcMargins;
    const uint16_t *pszFont;
} HH_POPUP;

static int report(const char *file, unsigned cmd, const HH_POPUP *p)
{
    if (cmd == HH_DISPLAY_TEXT_POPUP && p)
        fprintf(stderr, "hhctrl: HH_DISPLAY_TEXT_POPUP file=%s id=%u at (%d,%d)\n",
                file, p->idString, p->pt.x, p->pt.y);
    else
        fprintf(stderr, "hhctrl: command 0x%X file=%s\n", cmd, file);
    return 0;
}

int HtmlHelpA(void *caller, const char *file, unsigned cmd, const HH_POPUP *data)
{
    return report(file ? file : "", cmd, data);
}

int HtmlHelpW(void *caller, const uint16_t *file, unsigned cmd, const HH_POPUP *data)
{
    char name[1024];
    size_t n = 0;
    for (; file && *file && n + 3 < sizeof name; file++) {   /* UTF-16 (BMP) to UTF-8 */
        unsigned c = *file;
        if (c < 0x80) name[n++] = c;
        else if (c < 0x800) { name[n++] = 0xC0 | c >> 6; name[n++] = 0x80 | (c & 0x3F); }
        else { name[n++] = 0xE0 | c >> 12; name[n++] = 0x80 | (c >> 6 & 0x3F); name[n++] = 0x80 | (c & 0x3F); }
    }
    name[n] = 0;
    return report(name, cmd, data);
}
