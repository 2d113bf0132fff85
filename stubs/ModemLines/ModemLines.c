/* Stand-in for the modem lines (DTR, RTS, CTS, DSR...) of a serial port, which a pseudo-terminal has not: preloaded
   (LD_PRELOAD) under Mono, whose SerialPort.Open sets DTR and RTS, it answers TIOCMGET, TIOCMSET, TIOCMBIS and
   TIOCMBIC for a descriptor whose own ioctl refuses them (ENOTTY), keeping the lines of each descriptor; every other
   call goes to the real ioctl. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int lines[4096];

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    int *arg = va_arg(args, int *);
    va_end(args);
    if (!real)
        real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real(fd, request, arg);
    if (result == 0 || errno != ENOTTY || fd < 0 || fd >= 4096)
        return result;
    switch (request)
    {
    case TIOCMGET: *arg = lines[fd]; return 0;
    case TIOCMSET: lines[fd] = *arg; return 0;
    case TIOCMBIS: lines[fd] |= *arg; return 0;
    case TIOCMBIC: lines[fd] &= ~*arg; return 0;
    }
    return result;
}
