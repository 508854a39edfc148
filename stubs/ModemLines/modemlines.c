/*
 * Stand-in for the modem lines (DTR, RTS, CTS, DSR, CD, RI) of a serial port, for a pseudo-terminal.
 * A pseudo-terminal has no modem lines and refuses their ioctls (ENOTTY), and Mono's SerialPort.Open
 * sets DTR and RTS, so it cannot open one. Preloaded (LD_PRELOAD) into the process that opens the
 * port, this library keeps the lines' state itself whenever the device refuses those ioctls; every
 * other ioctl, and those on a real serial port, go to the C library unchanged.
 * Built by .ci/run: cc -shared -fPIC -o bin/libmodemlines.so modemlines.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int lines = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;

int ioctl(int fd, unsigned long request, ...)
{
	static int (*next)(int, unsigned long, ...);
	va_list args;
	int *arg;
	int result;

	va_start(args, request);
	arg = va_arg(args, int *);
	va_end(args);
	if (!next)
		next = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	result = next(fd, request, arg);
	if (result != -1 || errno != ENOTTY)
		return result;
	switch (request) {
	case TIOCMGET: *arg = lines; return 0;
	case TIOCMSET: lines = *arg; return 0;
	case TIOCMBIS: lines |= *arg; return 0;
	case TIOCMBIC: lines &= ~*arg; return 0;
	}
	return result;
}
