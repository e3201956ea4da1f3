/*
 * Stand-in for Windows' raw IP capture (a raw socket with SIO_RCVALL), which Linux does not
 * have. The start command and the tests preload it into mono (LD_PRELOAD). It turns only the
 * program's raw IP socket - socket(AF_INET, SOCK_RAW, IPPROTO_IP), which Mono passes on as
 * IPPROTO_IPIP - into a packet socket that receives every IPv4 packet of the interface holding
 * the address it is bound to, IP header first as Windows delivers it, and it accepts the
 * IP-level options and the ReceiveAll request (ioctl 0x98000001, which Mono passes as a
 * sign-extended int) on that socket. Every other
 * call passes through untouched.
 */
#define _GNU_SOURCE
#include <arpa/inet.h>
#include <dlfcn.h>
#include <errno.h>
#include <ifaddrs.h>
#include <linux/if_ether.h>
#include <linux/if_packet.h>
#include <net/if.h>
#include <netinet/in.h>
#include <stdarg.h>
#include <string.h>
#include <sys/socket.h>

#define SIO_RCVALL 0x98000001UL
#define MAX_FD 65536

static char capture_fd[MAX_FD];

/* Mono may close a socket without passing through close(), so a marked descriptor counts only
   while it is still a packet socket. */
static int is_capture(int fd)
{
    int domain = 0;
    socklen_t len = sizeof domain;

    return fd >= 0 && fd < MAX_FD && capture_fd[fd] &&
           getsockopt(fd, SOL_SOCKET, SO_DOMAIN, &domain, &len) == 0 && domain == AF_PACKET;
}

int socket(int domain, int type, int protocol)
{
    static int (*real_socket)(int, int, int);
    int fd;

    if (!real_socket)
        real_socket = dlsym(RTLD_NEXT, "socket");
    if (domain != AF_INET || (type & 0xff) != SOCK_RAW || (protocol != IPPROTO_IP && protocol != IPPROTO_IPIP))
        return real_socket(domain, type, protocol);
    fd = real_socket(AF_PACKET, SOCK_DGRAM | (type & ~0xff), htons(ETH_P_IP));
    if (fd >= 0 && fd < MAX_FD)
        capture_fd[fd] = 1;
    return fd;
}

int bind(int fd, const struct sockaddr *addr, socklen_t len)
{
    static int (*real_bind)(int, const struct sockaddr *, socklen_t);
    const struct sockaddr_in *sin = (const struct sockaddr_in *)addr;
    struct ifaddrs *list, *ifa;
    struct sockaddr_ll sll;

    if (!real_bind)
        real_bind = dlsym(RTLD_NEXT, "bind");
    if (!is_capture(fd) || addr->sa_family != AF_INET)
        return real_bind(fd, addr, len);
    if (getifaddrs(&list) != 0)
        return -1;
    memset(&sll, 0, sizeof sll);
    for (ifa = list; ifa != NULL; ifa = ifa->ifa_next)
        if (ifa->ifa_addr != NULL && ifa->ifa_addr->sa_family == AF_INET &&
            ((struct sockaddr_in *)ifa->ifa_addr)->sin_addr.s_addr == sin->sin_addr.s_addr) {
            sll.sll_ifindex = if_nametoindex(ifa->ifa_name);
            break;
        }
    freeifaddrs(list);
    if (sll.sll_ifindex == 0) {
        errno = EADDRNOTAVAIL;
        return -1;
    }
    sll.sll_family = AF_PACKET;
    sll.sll_protocol = htons(ETH_P_IP);
    return real_bind(fd, (struct sockaddr *)&sll, sizeof sll);
}

int setsockopt(int fd, int level, int name, const void *value, socklen_t len)
{
    static int (*real_setsockopt)(int, int, int, const void *, socklen_t);

    if (!real_setsockopt)
        real_setsockopt = dlsym(RTLD_NEXT, "setsockopt");
    if (is_capture(fd) && level == IPPROTO_IP)
        return 0;
    return real_setsockopt(fd, level, name, value, len);
}

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;

    if (!real_ioctl)
        real_ioctl = dlsym(RTLD_NEXT, "ioctl");
    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (is_capture(fd) && (unsigned int)request == SIO_RCVALL)
        return 0;
    return real_ioctl(fd, request, arg);
}
