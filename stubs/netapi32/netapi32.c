/*
 * Stand-in for netapi32.dll, which Linux does not have. Mono loads it for
 * [DllImport("netapi32.dll")] as libnetapi32.so beside WIPNEM.exe. It holds the two calls
 * WIPNEM makes: NetWkstaUserEnum at level 1 and NetApiBufferFree.
 *
 * For a server name ("\\a.b.c.d") that is an address of this machine, the records list the
 * sessions on it as Windows does: first the computer's own account (HOSTNAME$), then each
 * user logged on (utmp) or running the program, once each, as UTF-16 strings. For any other
 * address it answers ERROR_BAD_NETPATH and no buffer.
 */
#include <arpa/inet.h>
#include <netinet/in.h>
#include <pwd.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>
#include <utmpx.h>

#define NERR_Success 0
#define ERROR_BAD_NETPATH 53
#define ERROR_INVALID_LEVEL 124
#define MAX_NAMES 64

typedef struct {
    uint16_t *wkui1_username;
    uint16_t *wkui1_logon_domain;
    uint16_t *wkui1_oth_domains;
    uint16_t *wkui1_logon_server;
} WKSTA_USER_INFO_1;

/* An address is this machine's when a socket can be bound to it. */
static int is_local_address(const char *servername)
{
    struct sockaddr_in sin;
    int fd, ok;

    while (*servername == '\\')
        servername++;
    memset(&sin, 0, sizeof sin);
    sin.sin_family = AF_INET;
    if (inet_pton(AF_INET, servername, &sin.sin_addr) != 1)
        return 0;
    fd = socket(AF_INET, SOCK_DGRAM, 0);
    if (fd < 0)
        return 0;
    ok = bind(fd, (struct sockaddr *)&sin, sizeof sin) == 0;
    close(fd);
    return ok;
}

static int add_name(char names[][64], int count, const char *name)
{
    int i;

    if (name == NULL || name[0] == '\0' || count == MAX_NAMES)
        return count;
    for (i = 0; i < count; i++)
        if (strncmp(names[i], name, 63) == 0)
            return count;
    strncpy(names[count], name, 63);
    names[count][63] = '\0';
    return count + 1;
}

/* Copies an ASCII string as UTF-16 at *cursor and returns where it starts. */
static uint16_t *put_string(uint16_t **cursor, const char *s)
{
    uint16_t *start = *cursor;

    while (*s)
        *(*cursor)++ = (unsigned char)*s++;
    *(*cursor)++ = 0;
    return start;
}

int NetWkstaUserEnum(const char *servername, int level, void **bufptr, int prefmaxlen,
                     int *entriesread, int *totalentries, int *resume_handle)
{
    char names[MAX_NAMES][64];
    char host[64] = "";
    char account[72];
    struct utmpx *ut;
    struct passwd *pw;
    WKSTA_USER_INFO_1 *records;
    uint16_t *cursor;
    int count = 0, i;

    (void)prefmaxlen;
    *bufptr = NULL;
    *entriesread = 0;
    *totalentries = 0;
    *resume_handle = 0;
    if (level != 1)
        return ERROR_INVALID_LEVEL;
    if (servername == NULL || !is_local_address(servername))
        return ERROR_BAD_NETPATH;

    gethostname(host, sizeof host - 1);
    strcpy(account, host);
    strcat(account, "$");
    count = add_name(names, count, account);
    setutxent();
    while ((ut = getutxent()) != NULL)
        if (ut->ut_type == USER_PROCESS) {
            char user[sizeof ut->ut_user + 1];
            memcpy(user, ut->ut_user, sizeof ut->ut_user);
            user[sizeof ut->ut_user] = '\0';
            count = add_name(names, count, user);
        }
    endutxent();
    pw = getpwuid(geteuid());
    if (pw != NULL)
        count = add_name(names, count, pw->pw_name);

    /* The records come first, then the strings they point to, in one buffer. */
    records = malloc(count * sizeof *records + count * 4 * 2 * 72);
    if (records == NULL)
        return 8; /* ERROR_NOT_ENOUGH_MEMORY */
    cursor = (uint16_t *)(records + count);
    for (i = 0; i < count; i++) {
        records[i].wkui1_username = put_string(&cursor, names[i]);
        records[i].wkui1_logon_domain = put_string(&cursor, host);
        records[i].wkui1_oth_domains = put_string(&cursor, "");
        records[i].wkui1_logon_server = put_string(&cursor, host);
    }
    *bufptr = records;
    *entriesread = count;
    *totalentries = count;
    return NERR_Success;
}

int NetApiBufferFree(void *buffer)
{
    free(buffer);
    return NERR_Success;
}
