/* Stand-in for a serial line's modem control lines, for testing without a serial device.
 * Loaded with LD_PRELOAD beside a socat pseudo-terminal pair (serial_line.sh): a pseudo-terminal
 * has no DTR/RTS lines, so the ioctls that read or set them fail with ENOTTY, and Mono's
 * SerialPort.Open fails on it. Here those four ioctls succeed (reading no line set) whenever the
 * real call fails that way; every other call is the real one. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int ret = real_ioctl(fd, request, arg);
    if (ret == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET && arg)
            *(int *)arg = 0;
        return 0;
    }
    return ret;
}
