/* Stand-in for the modem-control lines of a real serial port. Mono's SerialPort sets DTR/RTS
 * when it opens a port; on a pseudo-terminal (the socat pty pair that links the runtime to the
 * Modbus RTU slave stand-in) those ioctls fail with ENOTTY and Open throws. Loaded with
 * LD_PRELOAD, this ioctl answers success for TIOCMBIS/TIOCMBIC/TIOCMSET/TIOCMGET (no lines set)
 * when the real call fails with ENOTTY, and passes every other call through.
 * Build: gcc -shared -fPIC -o libptyioctl.so ptyioctl.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real)(int, unsigned long, ...);
	va_list ap;
	void *arg;
	int r;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);
	if (!real)
		real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	r = real(fd, request, arg);
	if (r == -1 && errno == ENOTTY && (request == TIOCMBIS || request == TIOCMBIC
			|| request == TIOCMSET || request == TIOCMGET)) {
		if (request == TIOCMGET)
			*(int *)arg = 0;
		return 0;
	}
	return r;
}
