/* Stand-in for user32.dll (Windows): PostThreadMessage and GetMessage, for Mono on Linux.
 * Messages queue per thread id (the kernel thread id, as the kernel32 stand-in's
 * GetCurrentThreadId gives it); posting to a thread that has not asked yet still queues.
 * GetMessage waits for a message of the calling thread within the filter (0,0 = all; WM_QUIT
 * always passes) and returns 0 for WM_QUIT. */
#define _GNU_SOURCE
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <sys/syscall.h>
#include <time.h>
#include <unistd.h>

#define WM_QUIT 0x12

typedef struct { void *hwnd; unsigned message; intptr_t wParam; intptr_t lParam; unsigned time; int x, y; } MSG;

typedef struct msg_node { struct msg_node *next; unsigned tid; MSG msg; } msg_node;

/* All queued messages of all threads, oldest first. */
static msg_node *queue;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t posted = PTHREAD_COND_INITIALIZER;

int PostThreadMessage(unsigned tid, unsigned message, intptr_t wParam, intptr_t lParam)
{
    msg_node *n = calloc(1, sizeof *n);
    if (!n) return 0;
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    n->tid = tid;
    n->msg = (MSG){ NULL, message, wParam, lParam, (unsigned)(ts.tv_sec * 1000 + ts.tv_nsec / 1000000), 0, 0 };
    pthread_mutex_lock(&lock);
    msg_node **p = &queue;
    while (*p) p = &(*p)->next;
    *p = n;
    pthread_cond_broadcast(&posted);
    pthread_mutex_unlock(&lock);
    return 1;
}

int GetMessage(MSG *msg, void *hwnd, unsigned min, unsigned max)
{
    unsigned tid = (unsigned)syscall(SYS_gettid);
    pthread_mutex_lock(&lock);
    for (;;) {
        for (msg_node **p = &queue; *p; p = &(*p)->next) {
            msg_node *n = *p;
            unsigned m = n->msg.message;
            if (n->tid != tid || ((min || max) && m != WM_QUIT && (m < min || m > max))) continue;
            *p = n->next;
            pthread_mutex_unlock(&lock);
            *msg = n->msg;
            free(n);
            return m != WM_QUIT;
        }
        pthread_cond_wait(&posted, &lock);
    }
}
