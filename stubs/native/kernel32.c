/* Stand-in for kernel32.dll (Windows): the members the code calls, for Mono on Linux.
 * INI files: GetPrivateProfileString(A), GetPrivateProfileInt, WritePrivateProfileString, as
 * Windows answers them (names compared without case, values trimmed and unquoted, text passed
 * through as bytes, '\' in file names read as '/').
 * Global memory (shared with the FioDll stand-in through globalmem.h): GlobalLock, GlobalUnlock,
 * GlobalFree, GlobalHandle, GlobalSize. WriteFile on a file descriptor (what FileStream's
 * SafeFileHandle holds under Mono). GetCurrentThreadId is the kernel thread id (gettid). */
#define _GNU_SOURCE
#include <ctype.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/syscall.h>
#include <unistd.h>
#include "globalmem.h"

static pthread_mutex_t ini_lock = PTHREAD_MUTEX_INITIALIZER;

/* An INI file as lines; for each line the section name or key name and value it holds. */
typedef struct { char *text; char *sect; char *key; char *val; } line_t;
typedef struct { line_t *l; int n; int crlf; } ini_t;

static char *trim(char *s)
{
    while (isspace((unsigned char)*s)) s++;
    char *e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) e--;
    *e = 0;
    return s;
}

static char *path_of(const char *file)
{
    char *p = strdup(file);
    for (char *c = p; *c; c++) if (*c == '\\') *c = '/';
    return p;
}

/* Loads file into ini (empty when it does not exist). */
static void ini_load(ini_t *ini, const char *file)
{
    memset(ini, 0, sizeof *ini);
    ini->crlf = 1;
    char *path = path_of(file);
    FILE *f = fopen(path, "rb");
    free(path);
    if (!f) return;
    char *buf = NULL;
    size_t cap = 0;
    ssize_t len;
    int first = 1;
    while ((len = getline(&buf, &cap, f)) >= 0) {
        if (len && buf[len - 1] == '\n') buf[--len] = 0;
        if (first) ini->crlf = len && buf[len - 1] == '\r';
        if (len && buf[len - 1] == '\r') buf[--len] = 0;
        char *s = buf;
        if (first && !strncmp(s, "\xEF\xBB\xBF", 3)) s += 3;
        first = 0;
        ini->l = realloc(ini->l, (ini->n + 1) * sizeof(line_t));
        line_t *ln = &ini->l[ini->n++];
        memset(ln, 0, sizeof *ln);
        ln->text = strdup(buf);
        char *t = trim(s), *e;
        if (*t == '[' && (e = strchr(t, ']'))) {
            *e = 0;
            ln->sect = strdup(trim(t + 1));
        } else if (*t != ';' && (e = strchr(t, '='))) {
            *e = 0;
            ln->key = strdup(trim(t));
            ln->val = strdup(trim(e + 1));
        }
    }
    free(buf);
    fclose(f);
}

static void line_free(line_t *ln)
{
    free(ln->text); free(ln->sect); free(ln->key); free(ln->val);
}

static void ini_free(ini_t *ini)
{
    for (int i = 0; i < ini->n; i++) line_free(&ini->l[i]);
    free(ini->l);
}

/* Removes lines [from, to). */
static void ini_cut(ini_t *ini, int from, int to)
{
    for (int i = from; i < to; i++) line_free(&ini->l[i]);
    memmove(ini->l + from, ini->l + to, (ini->n - to) * sizeof(line_t));
    ini->n -= to - from;
}

static int ini_save(ini_t *ini, const char *file)
{
    char *path = path_of(file);
    FILE *f = fopen(path, "wb");
    free(path);
    if (!f) return 0;
    for (int i = 0; i < ini->n; i++) fprintf(f, "%s%s", ini->l[i].text, ini->crlf ? "\r\n" : "\n");
    return fclose(f) == 0;
}

/* Index of the header of section app, or -1. */
static int find_sect(ini_t *ini, const char *app)
{
    for (int i = 0; i < ini->n; i++)
        if (ini->l[i].sect && !strcasecmp(ini->l[i].sect, app)) return i;
    return -1;
}

/* Index of the line after section s's last line. */
static int sect_end(ini_t *ini, int s)
{
    int i = s + 1;
    while (i < ini->n && !ini->l[i].sect) i++;
    return i;
}

static int find_key(ini_t *ini, int s, const char *key)
{
    for (int i = s + 1, e = sect_end(ini, s); i < e; i++)
        if (ini->l[i].key && !strcasecmp(ini->l[i].key, key)) return i;
    return -1;
}

/* Appends name to a zero-separated list ending in an extra zero; returns 0 once the list is cut
 * short (Windows then ends the buffer with two zeros). */
static int list_add(char *buf, unsigned size, unsigned *pos, const char *name)
{
    size_t len = strlen(name);
    if (*pos + len + 2 > size) {
        if (size > *pos + 2) memcpy(buf + *pos, name, size - 2 - *pos);
        buf[size - 2] = buf[size - 1] = 0;
        *pos = size - 2;
        return 0;
    }
    memcpy(buf + *pos, name, len + 1);
    *pos += len + 1;
    buf[*pos] = 0;
    return 1;
}

/* Copies value into buf, dropping one pair of enclosing quotes; returns the length copied. */
static unsigned copy_value(char *buf, unsigned size, const char *v)
{
    size_t len = strlen(v);
    if (len >= 2 && (v[0] == '"' || v[0] == '\'') && v[len - 1] == v[0]) { v++; len -= 2; }
    if (len > size - 1) len = size - 1;
    memcpy(buf, v, len);
    buf[len] = 0;
    return (unsigned)len;
}

unsigned GetPrivateProfileString(const char *app, const char *key, const char *def,
                                 char *buf, unsigned size, const char *file)
{
    if (!buf || !size) return 0;
    if (size == 1) { buf[0] = 0; return 0; }
    pthread_mutex_lock(&ini_lock);
    ini_t ini;
    ini_load(&ini, file);
    unsigned pos = 0;
    int s = app ? find_sect(&ini, app) : -1, k;
    buf[0] = buf[1] = 0;
    if (!app) {
        for (int i = 0; i < ini.n; i++)
            if (ini.l[i].sect && !list_add(buf, size, &pos, ini.l[i].sect)) break;
    } else if (!key) {
        for (int i = s + 1, e = s < 0 ? 0 : sect_end(&ini, s); i < e; i++)
            if (ini.l[i].key && !list_add(buf, size, &pos, ini.l[i].key)) break;
    } else if (s >= 0 && (k = find_key(&ini, s, key)) >= 0) {
        pos = copy_value(buf, size, ini.l[k].val);
        app = NULL;
    }
    /* A missing key gives the default (trailing blanks dropped); listing the keys of an empty or
     * missing section gives none, as INIFileManager expects. */
    if (app && key && !pos) {
        char *d = strdup(def ? def : "");
        char *e = d + strlen(d);
        while (e > d && e[-1] == ' ') *--e = 0;
        pos = copy_value(buf, size, d);
        free(d);
    }
    ini_free(&ini);
    pthread_mutex_unlock(&ini_lock);
    return pos;
}

unsigned GetPrivateProfileStringA(const char *app, const char *key, const char *def,
                                  char *buf, unsigned size, const char *file)
{
    return GetPrivateProfileString(app, key, def, buf, size, file);
}

unsigned GetPrivateProfileInt(const char *app, const char *key, int def, const char *file)
{
    char buf[32];
    if (!GetPrivateProfileString(app, key, "", buf, sizeof buf, file)) return (unsigned)def;
    return (unsigned)strtol(buf, NULL, 10);
}

/* Sets key=value in section app, creating file, section and key as needed; a NULL value deletes
 * the key, a NULL key the whole section. Returns nonzero on success. */
int WritePrivateProfileString(const char *app, const char *key, const char *value, const char *file)
{
    if (!app || !file) return 0;
    pthread_mutex_lock(&ini_lock);
    ini_t ini;
    ini_load(&ini, file);
    int s = find_sect(&ini, app), k = -1, ok;
    if (!key) {
        if (s >= 0) ini_cut(&ini, s, sect_end(&ini, s));
    } else {
        if (s >= 0) k = find_key(&ini, s, key);
        if (!value) {
            if (k >= 0) ini_cut(&ini, k, k + 1);
        } else {
            while (isspace((unsigned char)*value)) value++;
            if (k >= 0) key = ini.l[k].key;
            char *text = malloc(strlen(key) + strlen(value) + 2);
            sprintf(text, "%s=%s", key, value);
            if (k >= 0) {
                free(ini.l[k].text);
                ini.l[k].text = text;
            } else {
                int at;
                if (s < 0) {
                    ini.l = realloc(ini.l, (ini.n + 2) * sizeof(line_t));
                    char *hdr = malloc(strlen(app) + 3);
                    sprintf(hdr, "[%s]", app);
                    ini.l[ini.n] = (line_t){ hdr, strdup(app), NULL, NULL };
                    at = ++ini.n;
                } else {
                    /* after the section's last line that is not blank */
                    at = sect_end(&ini, s);
                    while (at > s + 1 && !ini.l[at - 1].text[strspn(ini.l[at - 1].text, " \t")]) at--;
                    ini.l = realloc(ini.l, (ini.n + 1) * sizeof(line_t));
                }
                memmove(ini.l + at + 1, ini.l + at, (ini.n - at) * sizeof(line_t));
                ini.l[at] = (line_t){ text, NULL, NULL, NULL };
                ini.n++;
            }
        }
    }
    ok = ini_save(&ini, file);
    ini_free(&ini);
    pthread_mutex_unlock(&ini_lock);
    return ok;
}

void *GlobalLock(void *h) { return gm_lock(h); }
int GlobalUnlock(void *h) { return gm_unlock(h); }
void *GlobalFree(void *h) { return gm_free(h); }
void *GlobalHandle(void *p) { return gm_handle_of(p); }
size_t GlobalSize(void *h) { return gm_size(h); }

int WriteFile(void *fd, const void *buf, unsigned n, unsigned *written, void *overlapped)
{
    size_t done = 0;
    while (done < n) {
        ssize_t r = write((int)(intptr_t)fd, (const char *)buf + done, n - done);
        if (r < 0) break;
        done += r;
    }
    if (written) *written = (unsigned)done;
    return done == n;
}

unsigned GetCurrentThreadId(void) { return (unsigned)syscall(SYS_gettid); }
