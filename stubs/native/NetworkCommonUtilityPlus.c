/* Stand-in for NetworkCommonUtilityPlus.dll, the device discovery library behind
 * NetworkCommonUtility's DeviceUtil (GetDeviceList, PeekDevList, CancelDevList).
 *
 * IT SENDS TO LOOPBACK ADDRESSES ONLY (127.0.0.0/8 and ::1): every other address of a range is
 * skipped without sending anything, and it never broadcasts or multicasts, whatever the caller
 * asks for.
 *
 * GetDeviceList searches on its own thread over the start/end address pairs it is given (up to
 * ten addresses a buffer, tab-separated; pair i is start[i]..end[i], IPv4 ranges stepped
 * numerically, an IPv6 pair is its start address). Each address gets the UDP datagram
 * "NTD-DISCOVER <community>" on port $NTD_DISCOVERY_PORT (default 10161, read at each call),
 * sent again up to the retry count while no answer comes within the timeout. The device
 * stand-in answers "name=..\nlocation=..\nmac=<12 hex>\nport=..\nssl=<0|1>\n" lines, and each
 * answer becomes a MONAPI_DiscoveryResult in the caller's array. The search has one stage: its
 * records are counted in nDevIps, and the Bcs state and progress mirror the Ips ones. */
#include <arpa/inet.h>
#include <netinet/in.h>
#include <poll.h>
#include <pthread.h>
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

#define MONAPI_RET_NORMAL                        0
#define MONAPI_RET_ERROR_ALREADY_EXEC_GETDEVLIST 0x000a0010
#define MAKER_WTHCODE   65535
#define NWTWAIN_ON      3
#define NWTWAINSSL_ON   3
#define NWTWAINSSL_OFF  4
#define ADDR_BUF        (10 * 64 + 10)

/* DeviceUtil.MONAPI_DiscoveryResult as Mono marshals it (1744 bytes, MacAddr at 1464) */
typedef struct {
    int32_t nLorvolinMIB, nPnam, MakerCode, sysObjMakerCode, hrDevMakerCode, JobCompNotice;
    char IPAddr[64];
    char DeviceDescr[256], SysDescr[256], SysName[256], SysLocation[256];
    int32_t nScanChannelType, ScnChannelType[32];
    int32_t nFaxnChannelType, FaxChannelType[32];
    int32_t FaxTxResolution, FaxTxPaperWidth, NwTwainEnable, NwTwainPortNumber, NwTwainSslEnable;
    char IPAddr6[64];
    int64_t MacAddr;
    int32_t Aggregation;
    int16_t family;
    char szFinisher[256];
    int32_t PDLInfo;
} DiscoveryResult;
_Static_assert(sizeof(DiscoveryResult) == 1744, "MONAPI_DiscoveryResult size");
_Static_assert(offsetof(DiscoveryResult, MacAddr) == 1464, "MONAPI_DiscoveryResult.MacAddr");

typedef struct {
    int32_t nStateBcs, nDevBcs, nProgressBcs;
    int32_t nStateIps, nDevIps, nProgressIps;
} DiscoveryInf;

typedef struct {
    char request[300];
    int timeout, slice, retries, port, listSize, npairs;
    char start[10][64], end[10][64];
    DiscoveryResult *results;
} Job;

static pthread_mutex_t mtx = PTHREAD_MUTEX_INITIALIZER;
static int running, cancelled, devs, progress;

static int is_cancelled(void)
{
    int c;
    pthread_mutex_lock(&mtx);
    c = cancelled;
    pthread_mutex_unlock(&mtx);
    return c;
}

/* Splits a tab-separated buffer into up to ten addresses; returns their count. */
static int split(const char *buf, char out[10][64])
{
    int n = 0;
    const char *p = buf;
    while (*p && n < 10) {
        size_t len = strcspn(p, "\t");
        snprintf(out[n++], 64, "%.*s", (int)len, p);
        p += len;
        if (*p) p++;
    }
    return n;
}

/* Number of addresses of pair i (an IPv4 range, or its start address alone); *first is the
 * start of an IPv4 pair. */
static uint32_t pair_count(const Job *j, int i, uint32_t *first)
{
    struct in_addr a, b;
    if (inet_pton(AF_INET, j->start[i], &a) != 1) return 1;
    *first = ntohl(a.s_addr);
    if (inet_pton(AF_INET, j->end[i], &b) != 1) return 1;
    return ntohl(b.s_addr) >= *first ? ntohl(b.s_addr) - *first + 1 : 0;
}

/* Turns an answer into the next record of the caller's array. */
static void add_record(Job *j, const char *text, const char *addr, int family)
{
    DiscoveryResult *r;
    char buf[1500], *line, *save;
    pthread_mutex_lock(&mtx);
    if (devs >= j->listSize) { pthread_mutex_unlock(&mtx); return; }
    pthread_mutex_unlock(&mtx);
    r = &j->results[devs];
    memset(r, 0, sizeof(*r));
    r->MakerCode = MAKER_WTHCODE;
    r->NwTwainEnable = NWTWAIN_ON;
    r->NwTwainSslEnable = NWTWAINSSL_OFF;
    r->family = family == AF_INET6 ? 23 : 2;
    snprintf(r->IPAddr, sizeof(r->IPAddr), "%s", addr);
    snprintf(buf, sizeof(buf), "%s", text);
    for (line = strtok_r(buf, "\n", &save); line; line = strtok_r(NULL, "\n", &save)) {
        char *v = strchr(line, '=');
        if (!v) continue;
        *v++ = 0;
        if (!strcmp(line, "name")) {
            snprintf(r->DeviceDescr, sizeof(r->DeviceDescr), "%s", v);
            snprintf(r->SysName, sizeof(r->SysName), "%s", v);
        } else if (!strcmp(line, "location")) {
            snprintf(r->SysLocation, sizeof(r->SysLocation), "%s", v);
        } else if (!strcmp(line, "mac")) {
            r->MacAddr = (int64_t)strtoull(v, NULL, 16);
        } else if (!strcmp(line, "port")) {
            r->NwTwainPortNumber = atoi(v);
        } else if (!strcmp(line, "ssl")) {
            r->NwTwainSslEnable = atoi(v) ? NWTWAINSSL_ON : NWTWAINSSL_OFF;
        }
    }
    pthread_mutex_lock(&mtx);
    devs++;
    pthread_mutex_unlock(&mtx);
}

/* Asks one loopback address; waits up to the timeout (in cancel-check slices) per send. */
static void ask(Job *j, const struct sockaddr *sa, socklen_t salen, const char *addr)
{
    char answer[1500];
    int try, waited, s = socket(sa->sa_family, SOCK_DGRAM, 0);
    if (s < 0) return;
    /* connected, so a closed port answers at once with ECONNREFUSED */
    if (connect(s, sa, salen) == 0) {
        for (try = 0; try <= j->retries && !is_cancelled(); try++) {
            if (send(s, j->request, strlen(j->request), 0) < 0) break;
            for (waited = 0; waited < j->timeout && !is_cancelled(); waited += j->slice) {
                struct pollfd pfd = { s, POLLIN, 0 };
                int ms = j->timeout - waited < j->slice ? j->timeout - waited : j->slice;
                if (poll(&pfd, 1, ms) > 0) {
                    ssize_t n = recv(s, answer, sizeof(answer) - 1, 0);
                    if (n >= 0) {
                        answer[n] = 0;
                        add_record(j, answer, addr, sa->sa_family);
                    }
                    close(s);
                    return;
                }
            }
        }
    }
    close(s);
}

static void *search(void *arg)
{
    Job *j = arg;
    uint32_t total = 0, done = 0, first, n, k;
    int i;

    for (i = 0; i < j->npairs; i++) total += pair_count(j, i, &first);
    for (i = 0; i < j->npairs && !is_cancelled(); i++) {
        n = pair_count(j, i, &first);
        for (k = 0; k < n && !is_cancelled(); k++, done++) {
            struct sockaddr_in v4 = { 0 };
            struct sockaddr_in6 v6 = { 0 };
            char addr[64];
            if (inet_pton(AF_INET, j->start[i], &v4.sin_addr) == 1) {
                uint32_t a = first + k;
                if (a >> 24 == 127) {
                    v4.sin_family = AF_INET;
                    v4.sin_port = htons(j->port);
                    v4.sin_addr.s_addr = htonl(a);
                    inet_ntop(AF_INET, &v4.sin_addr, addr, sizeof(addr));
                    ask(j, (struct sockaddr *)&v4, sizeof(v4), addr);
                }
            } else {
                snprintf(addr, sizeof(addr), "%.*s", (int)strcspn(j->start[i], "%"), j->start[i]);
                if (inet_pton(AF_INET6, addr, &v6.sin6_addr) == 1 &&
                    IN6_IS_ADDR_LOOPBACK(&v6.sin6_addr)) {
                    v6.sin6_family = AF_INET6;
                    v6.sin6_port = htons(j->port);
                    ask(j, (struct sockaddr *)&v6, sizeof(v6), addr);
                }
            }
            pthread_mutex_lock(&mtx);
            progress = (int)((uint64_t)(done + 1) * 100 / total);
            pthread_mutex_unlock(&mtx);
        }
    }
    pthread_mutex_lock(&mtx);
    running = 0;
    progress = 100;
    pthread_mutex_unlock(&mtx);
    free(j);
    return NULL;
}

int GetDeviceList(const char *community, int timeout, int miliTimer, int retries, int broad,
                  const char *startIps, const char *endIps, int listSize, DiscoveryResult *results)
{
    char buf[ADDR_BUF + 1];
    const char *port = getenv("NTD_DISCOVERY_PORT");
    pthread_t th;
    Job *j;
    int ne;
    (void)broad;

    pthread_mutex_lock(&mtx);
    if (running) {
        pthread_mutex_unlock(&mtx);
        return MONAPI_RET_ERROR_ALREADY_EXEC_GETDEVLIST;
    }
    running = 1;
    cancelled = devs = progress = 0;
    pthread_mutex_unlock(&mtx);

    j = calloc(1, sizeof(*j));
    snprintf(j->request, sizeof(j->request), "NTD-DISCOVER %.256s", community);
    j->timeout = timeout;
    j->slice = miliTimer > 0 ? miliTimer : timeout > 0 ? timeout : 1;
    j->retries = retries;
    j->port = port && *port ? atoi(port) : 10161;
    j->listSize = listSize;
    j->results = results;
    snprintf(buf, sizeof(buf), "%.*s", ADDR_BUF, startIps);
    j->npairs = split(buf, j->start);
    snprintf(buf, sizeof(buf), "%.*s", ADDR_BUF, endIps);
    ne = split(buf, j->end);
    if (ne < j->npairs) j->npairs = ne;
    pthread_create(&th, NULL, search, j);
    pthread_detach(th);
    return MONAPI_RET_NORMAL;
}

int PeekDevList(DiscoveryInf *inf)
{
    pthread_mutex_lock(&mtx);
    inf->nStateBcs = inf->nStateIps = running;
    inf->nDevBcs = 0;
    inf->nDevIps = devs;
    inf->nProgressBcs = inf->nProgressIps = progress;
    pthread_mutex_unlock(&mtx);
    return MONAPI_RET_NORMAL;
}

int CancelDevList(void)
{
    pthread_mutex_lock(&mtx);
    cancelled = 1;
    pthread_mutex_unlock(&mtx);
    return MONAPI_RET_NORMAL;
}
