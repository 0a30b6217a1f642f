/* Stand-in for the modem-control lines and parity of a real serial port (LD_PRELOAD library), so
 * that Mono's SerialPort.Open() works on the pseudo-terminals of the device stand-ins
 * (stubs/devices.py):
 * - Open sets RTS/DTR with TIOCMBIS/TIOCMBIC, which a pty refuses with ENOTTY: when the real ioctl
 *   fails with ENOTTY on TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC it answers success (TIOCMGET reads 0).
 * - A pty drops PARENB, and glibc's tcsetattr then reports EINVAL, so even parity (the motor link)
 *   would not open: on a pty slave that error is answered with success; the rest is applied.
 * Everything else goes to the real calls unchanged.
 * Build: gcc -shared -fPIC -o stubs/ptyfix.so stubs/ptyfix.c -ldl
 * Use:   LD_PRELOAD=$PWD/stubs/ptyfix.so mono src/bin/Debug/net48/CyvoVia.exe */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>
#include <termios.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, void *);
	va_list ap;
	void *arg;
	int ret;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);
	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
	ret = real_ioctl(fd, request, arg);
	if (ret == -1 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET ||
	    request == TIOCMBIS || request == TIOCMBIC)) {
		if (request == TIOCMGET && arg)
			*(int *)arg = 0;
		return 0;
	}
	return ret;
}

int tcsetattr(int fd, int actions, const struct termios *t)
{
	static int (*real_tcsetattr)(int, int, const struct termios *);
	struct stat st;
	int ret;

	if (!real_tcsetattr)
		real_tcsetattr = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
	ret = real_tcsetattr(fd, actions, t);
	/* UNIX98 pty slaves have majors 136..143 */
	if (ret == -1 && errno == EINVAL && (t->c_cflag & PARENB) && fstat(fd, &st) == 0 &&
	    major(st.st_rdev) >= 136 && major(st.st_rdev) <= 143)
		return 0;
	return ret;
}
