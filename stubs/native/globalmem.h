/* Global memory shared by the stand-ins of kernel32.dll (GlobalLock/Unlock/Free/Handle/Size)
 * and FioDll.dll (which allocates the DIBs): a block allocated by one .so can be freed by the
 * other. A handle is the address of a header (magic, size) followed by the data. */
#ifndef GLOBALMEM_H
#define GLOBALMEM_H
#include <stdlib.h>
#include <stdint.h>
#include <stddef.h>

#define GM_MAGIC 0x474d454du

typedef struct { uint32_t magic; uint32_t locks; size_t size; } gm_hdr;
#define GM_HDR_SIZE ((sizeof(gm_hdr) + 15) & ~(size_t)15)

static inline gm_hdr *gm_hdr_of(void *h)
{
    gm_hdr *p = (gm_hdr *)h;
    return p && p->magic == GM_MAGIC ? p : NULL;
}

/* Allocates size bytes (zero-filled); returns the handle or NULL. */
static inline void *gm_alloc(size_t size)
{
    gm_hdr *p = (gm_hdr *)calloc(1, GM_HDR_SIZE + size);
    if (!p) return NULL;
    p->magic = GM_MAGIC;
    p->size = size;
    return p;
}

/* Returns the data of a handle, or NULL if it is not one. */
static inline void *gm_lock(void *h)
{
    gm_hdr *p = gm_hdr_of(h);
    if (!p) return NULL;
    p->locks++;
    return (char *)p + GM_HDR_SIZE;
}

/* Returns the lock count left (0 when unlocked). */
static inline int gm_unlock(void *h)
{
    gm_hdr *p = gm_hdr_of(h);
    if (!p) return 0;
    if (p->locks) p->locks--;
    return (int)p->locks;
}

/* Returns NULL on success, the handle back if it is not one. */
static inline void *gm_free(void *h)
{
    gm_hdr *p = gm_hdr_of(h);
    if (!p) return h;
    p->magic = 0;
    free(p);
    return NULL;
}

/* Returns the handle whose data starts at ptr, or NULL. */
static inline void *gm_handle_of(void *ptr)
{
    if (!ptr) return NULL;
    gm_hdr *p = (gm_hdr *)((char *)ptr - GM_HDR_SIZE);
    return p->magic == GM_MAGIC ? p : NULL;
}

static inline size_t gm_size(void *h)
{
    gm_hdr *p = gm_hdr_of(h);
    return p ? p->size : 0;
}
#endif
