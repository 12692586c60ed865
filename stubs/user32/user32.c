/*
 * Stand-in for Windows' user32.dll, built as libuser32.so for Mono: each function the library's
 * USER32 class declares does its work on the X server that Mono's Windows Forms draws on. A window
 * handle is an X window id; 0 is the root where Windows means the desktop. It is not Windows: no
 * window procedure answers, styles live in a property of the window, and help is only logged.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/Xatom.h>
#include <X11/extensions/XRes.h>

#define WS_DISABLED 0x08000000
#define WS_TABSTOP 0x00010000

typedef struct { int x, y; } POINT;
typedef struct { int left, top, right, bottom; } RECT;
typedef struct { unsigned length, flags, showCmd; POINT ptMinPosition, ptMaxPosition; RECT rcNormalPosition; } WINDOWPLACEMENT;
typedef int (*EnumWindowsProc)(Window window, int i);

static Display *dpy;
static XErrorHandler previous;
static int failed;

static int record(Display *d, XErrorEvent *e)
{
	failed = 1;
	return 0;
}

/* Around each call: record X errors instead of ending the process, and sync so they arrive. */
static void begin(void)
{
	if (!dpy)
		dpy = XOpenDisplay(NULL);
	failed = 0;
	previous = XSetErrorHandler(record);
}

static int end(void)
{
	XSync(dpy, False);
	XSetErrorHandler(previous);
	return !failed;
}

static Window root(void)
{
	return DefaultRootWindow(dpy);
}

static Window parent_of(Window w)
{
	Window r, p = 0, *c = NULL;
	unsigned n;
	if (XQueryTree(dpy, w, &r, &p, &c, &n) && c)
		XFree(c);
	return p;
}

/* The children of w from the top of the stacking order down, as Windows lists them. */
static Window *children(Window w, unsigned *n)
{
	Window r, p, *c = NULL, *top;
	unsigned i;
	*n = 0;
	if (!XQueryTree(dpy, w ? w : root(), &r, &p, &c, n) || !c)
		return NULL;
	top = malloc(*n * sizeof(Window));
	for (i = 0; i < *n; i++)
		top[i] = c[*n - 1 - i];
	XFree(c);
	return top;
}

static Window top_level(Window w)
{
	Window p;
	while (w && (p = parent_of(w)) && p != root())
		w = p;
	return w;
}

static int state(Window w)
{
	XWindowAttributes a;
	return XGetWindowAttributes(dpy, w, &a) ? a.map_state : -1;
}

/* The 32-bit items of a property of w, NULL when unset; XFree the result. */
static long *property(Window w, const char *name, Atom type, unsigned long *n)
{
	Atom actual;
	int format;
	unsigned long after;
	unsigned char *data = NULL;
	*n = 0;
	XGetWindowProperty(dpy, w, XInternAtom(dpy, name, False), 0, 64, False, type, &actual, &format, n, &after, &data);
	return (long *)data;
}

static int style(Window w, int index)
{
	unsigned long n;
	long *items = property(w, index == -20 ? "_USER32_EXSTYLE" : "_USER32_STYLE", XA_INTEGER, &n);
	int value = n ? (int)items[0] : 0;
	XFree(items);
	return value;
}

static void set_style(Window w, int index, int value)
{
	long v = value;
	XChangeProperty(dpy, w, XInternAtom(dpy, index == -20 ? "_USER32_EXSTYLE" : "_USER32_STYLE", False),
		XA_INTEGER, 32, PropModeReplace, (unsigned char *)&v, 1);
}

static int maximized(Window w)
{
	unsigned long n, i;
	long *items = property(w, "_NET_WM_STATE", XA_ATOM, &n);
	Atom a = XInternAtom(dpy, "_NET_WM_STATE_MAXIMIZED_VERT", False), b = XInternAtom(dpy, "_NET_WM_STATE_MAXIMIZED_HORZ", False);
	int found = 0;
	for (i = 0; i < n; i++)
		found |= (items[i] == a) | (items[i] == b) << 1;
	XFree(items);
	return found == 3;
}

static int iconic(Window w)
{
	unsigned long n;
	long *items = property(w, "WM_STATE", XInternAtom(dpy, "WM_STATE", False), &n);
	int result = n && items[0] == IconicState;
	XFree(items);
	return result;
}

/* Copies the WM_NAME of w, or its WM_CLASS class when cls, into buffer; returns its full length. */
static int text(Window w, int cls, char *buffer, int size)
{
	char *name = NULL;
	XClassHint hint = { NULL, NULL };
	int length;
	if (cls)
		XGetClassHint(dpy, w, &hint);
	else
		XFetchName(dpy, w, &name);
	if (cls)
		name = hint.res_class;
	length = name ? strlen(name) : 0;
	if (size > 0)
	{
		memcpy(buffer, name ? name : "", length < size ? length : size - 1);
		buffer[length < size ? length : size - 1] = 0;
	}
	XFree(name);
	XFree(hint.res_name);
	return length;
}

static int matches(Window w, const char *className, const char *name)
{
	char buffer[1024];
	return (!name || (text(w, 0, buffer, sizeof buffer) >= 0 && !strcmp(buffer, name)))
		&& (!className || (text(w, 1, buffer, sizeof buffer) >= 0 && !strcmp(buffer, className)));
}

static Window popup_of(Window w, int enabled)
{
	unsigned n, i;
	Window owner, found = w, *c;
	begin();
	c = children(0, &n);
	for (i = 0; i < n && found == w; i++)
		if (XGetTransientForHint(dpy, c[i], &owner) && owner == w && state(c[i]) != IsUnmapped
			&& !(enabled && (style(c[i], -16) & WS_DISABLED)))
			found = c[i];
	free(c);
	end();
	return found;
}

int GetWindowThreadProcessId(Window w, int *processId)
{
	XResClientIdSpec spec = { w, XRES_CLIENT_ID_PID_MASK };
	XResClientIdValue *ids = NULL;
	long n = 0, j;
	int pid = 0;
	begin();
	if (XResQueryClientIds(dpy, 1, &spec, &n, &ids) == Success)
	{
		for (j = 0; j < n; j++)
			if (ids[j].spec.mask & XRES_CLIENT_ID_PID_MASK)
				pid = XResGetClientPid(&ids[j]);
		XResClientIdsDestroy(n, ids);
	}
	end();
	if (processId)
		*processId = pid;
	return pid;
}

/* Calls proc for each child of w (each descendant when deep), made by pid when not 0. */
static int enum_windows(Window w, int deep, int pid, EnumWindowsProc proc, int i)
{
	unsigned n, j;
	int go = 1;
	Window *c;
	begin();
	c = children(w, &n);
	end();
	for (j = 0; j < n && go; j++)
		if (!pid || GetWindowThreadProcessId(c[j], NULL) == pid)
			go = proc(c[j], i) && (!deep || enum_windows(c[j], 1, 0, proc, i));
	free(c);
	return go;
}

int EnumWindows(EnumWindowsProc proc, int i)
{
	enum_windows(0, 0, 0, proc, i);
	return 1;
}

int EnumChildWindows(Window w, EnumWindowsProc proc, int i)
{
	enum_windows(w, 1, 0, proc, i);
	return 1;
}

int EnumThreadWindows(int threadId, EnumWindowsProc proc, int i)
{
	enum_windows(0, 0, threadId, proc, i);
	return 1;
}

Window GetDesktopWindow(void)
{
	begin();
	end();
	return root();
}

Window GetParent(Window w)
{
	Window p;
	begin();
	p = parent_of(w);
	end();
	return p == root() ? 0 : p;
}

int SetParent(Window w, Window newParent)
{
	Window old = GetParent(w);
	XWindowAttributes a = { 0 };
	begin();
	XGetWindowAttributes(dpy, w, &a);
	XReparentWindow(dpy, w, newParent ? newParent : root(), a.x, a.y);
	return end() ? (int)old : 0;
}

int IsChild(Window parent, Window w)
{
	int found = 0;
	begin();
	while (w && !found && (w = parent_of(w)))
		found = w == parent;
	end();
	return found;
}

Window GetTopWindow(Window w)
{
	unsigned n;
	Window *c, top = 0;
	begin();
	c = children(w, &n);
	if (n)
		top = c[0];
	free(c);
	end();
	return top;
}

Window GetWindow(Window w, int cmd)
{
	unsigned n, i;
	Window *c, found = 0;
	if (cmd == 6)
		return popup_of(w, 1);
	begin();
	c = children(parent_of(w), &n);
	for (i = 0; i < n; i++)
		if (c[i] == w)
		{
			if (cmd == 2 && i + 1 < n)
				found = c[i + 1];
			if (cmd == 3 && i > 0)
				found = c[i - 1];
		}
	free(c);
	end();
	return found;
}

Window GetLastActivePopup(Window w)
{
	return popup_of(w, 0);
}

Window FindWindowEx(Window parent, Window after, const char *className, const char *name)
{
	unsigned n, i;
	Window *c, found = 0;
	begin();
	c = children(parent, &n);
	for (i = 0; i < n && !found; i++)
		if (after)
			after = c[i] == after ? 0 : after;
		else if (matches(c[i], className, name))
			found = c[i];
	free(c);
	end();
	return found;
}

Window FindWindow(const char *className, const char *name)
{
	return FindWindowEx(0, 0, className, name);
}

int GetCursorPos(POINT *point)
{
	Window r, c;
	int x, y;
	unsigned mask;
	begin();
	XQueryPointer(dpy, root(), &r, &c, &point->x, &point->y, &x, &y, &mask);
	return end();
}

Window WindowFromPoint(POINT point)
{
	Window w, child;
	int x, y;
	begin();
	w = root();
	while (XTranslateCoordinates(dpy, root(), w, point.x, point.y, &x, &y, &child) && child)
		w = child;
	end();
	return w;
}

int GetWindowTextLength(Window w)
{
	int length;
	begin();
	length = text(w, 0, NULL, 0);
	end();
	return length;
}

int GetWindowText(Window w, char *buffer, int size)
{
	int length;
	begin();
	length = text(w, 0, buffer, size);
	end();
	return length < size ? length : size - 1;
}

int SetWindowText(Window w, const char *text)
{
	begin();
	XStoreName(dpy, w, text);
	return end();
}

int GetClassName(Window w, char *buffer, int size)
{
	int length;
	begin();
	length = text(w, 1, buffer, size);
	end();
	return length < size ? length : size - 1;
}

int GetClientRect(Window w, RECT *rect)
{
	XWindowAttributes a;
	int ok;
	begin();
	ok = XGetWindowAttributes(dpy, w, &a);
	if (ok)
	{
		rect->left = rect->top = 0;
		rect->right = a.width;
		rect->bottom = a.height;
	}
	return end() && ok;
}

int GetWindowPlacement(Window w, WINDOWPLACEMENT *placement)
{
	XWindowAttributes a;
	Window child;
	int x, y, ok;
	if (placement->length != sizeof(WINDOWPLACEMENT))
		return 0;
	begin();
	ok = XGetWindowAttributes(dpy, w, &a) && XTranslateCoordinates(dpy, w, root(), 0, 0, &x, &y, &child);
	if (ok)
	{
		placement->showCmd = a.map_state != IsViewable ? 0 : iconic(w) ? 2
			: maximized(w) ? 3 : 1;
		placement->rcNormalPosition.left = x;
		placement->rcNormalPosition.top = y;
		placement->rcNormalPosition.right = x + a.width;
		placement->rcNormalPosition.bottom = y + a.height;
	}
	return end() && ok;
}

int MoveWindow(Window w, int x, int y, int width, int height, int repaint)
{
	begin();
	XMoveResizeWindow(dpy, w, x, y, width, height);
	return end();
}

int SetWindowPos(Window w, Window after, int x, int y, int cx, int cy, unsigned flags)
{
	XWindowChanges c = { x, y, cx, cy, 0, after, after ? Below : Above };
	unsigned mask = 0;
	if (!(flags & 2))
		mask |= CWX | CWY;
	if (!(flags & 1))
		mask |= CWWidth | CWHeight;
	if (!(flags & 4))
		mask |= CWStackMode | (after > 1 ? CWSibling : 0);
	begin();
	XConfigureWindow(dpy, w, mask, &c);
	if (flags & 64)
		XMapWindow(dpy, w);
	return end();
}

int BringWindowToTop(Window w)
{
	begin();
	XRaiseWindow(dpy, w);
	return end();
}

int ShowWindow(Window w, int cmd)
{
	int was;
	begin();
	was = state(w) == IsViewable;
	if (cmd == 0)
		XUnmapWindow(dpy, w);
	else
		XMapWindow(dpy, w);
	end();
	return was;
}

int IsWindowVisible(Window w)
{
	int viewable;
	begin();
	viewable = state(w) == IsViewable;
	end();
	return viewable;
}

int IsIconic(Window w)
{
	int result;
	begin();
	result = iconic(w);
	end();
	return result;
}

int IsZoomed(Window w)
{
	int result;
	begin();
	result = maximized(w);
	end();
	return result;
}

int IsWindow(Window w)
{
	int exists;
	begin();
	exists = state(w) >= 0;
	return end() && exists;
}

int UpdateWindow(Window w)
{
	begin();
	return end();
}

int GetWindowLong(Window w, int index)
{
	int value;
	begin();
	value = style(w, index);
	end();
	return value;
}

int SetWindowLong(Window w, int index, int value)
{
	int old;
	begin();
	old = style(w, index);
	set_style(w, index, value);
	end();
	return old;
}

int EnableWindow(Window w, int enable)
{
	int old;
	begin();
	old = style(w, -16);
	set_style(w, -16, enable ? old & ~WS_DISABLED : old | WS_DISABLED);
	end();
	return (old & WS_DISABLED) != 0;
}

int IsWindowEnabled(Window w)
{
	int value;
	begin();
	value = style(w, -16);
	end();
	return !(value & WS_DISABLED);
}

static Window focus(void)
{
	Window w;
	int revert;
	XGetInputFocus(dpy, &w, &revert);
	return w == PointerRoot ? 0 : w;
}

Window GetForegroundWindow(void)
{
	Window w;
	begin();
	w = top_level(focus());
	end();
	return w;
}

Window GetActiveWindow(void)
{
	return GetForegroundWindow();
}

int SetForegroundWindow(Window w)
{
	begin();
	XRaiseWindow(dpy, w);
	XSetInputFocus(dpy, w, RevertToParent, CurrentTime);
	return end();
}

Window SetActiveWindow(Window w)
{
	Window old = GetActiveWindow();
	return SetForegroundWindow(w) ? old : 0;
}

Window SetFocus(Window w)
{
	Window old;
	begin();
	old = focus();
	XSetInputFocus(dpy, w, RevertToParent, CurrentTime);
	return end() ? old : 0;
}

int AllowSetForegroundWindow(int processId)
{
	return 1;
}

int AttachThreadInput(int idAttach, int idAttachTo, int attach)
{
	return 1;
}

Window GetNextDlgTabItem(Window dialog, Window control, int previous)
{
	unsigned n, i, count = 0;
	int at = -1;
	Window *c, found = 0;
	begin();
	c = children(dialog, &n);
	for (i = 0; i < n; i++)
		if (state(c[i]) == IsViewable && (style(c[i], -16) & (WS_TABSTOP | WS_DISABLED)) == WS_TABSTOP)
		{
			if (c[i] == control)
				at = count;
			c[count++] = c[i];
		}
	if (count)
		found = at < 0 ? c[0] : c[(at + (previous ? count - 1 : 1)) % count];
	free(c);
	end();
	return found;
}

static int send(Window w, int message, int wparam, int lparam)
{
	XEvent e = { 0 };
	e.xclient.type = ClientMessage;
	e.xclient.format = 32;
	begin();
	if (message == 16)
	{
		w = top_level(w);
		e.xclient.message_type = XInternAtom(dpy, "WM_PROTOCOLS", False);
		e.xclient.data.l[0] = XInternAtom(dpy, "WM_DELETE_WINDOW", False);
		e.xclient.data.l[1] = CurrentTime;
	}
	else
	{
		e.xclient.message_type = XInternAtom(dpy, "_USER32_MESSAGE", False);
		e.xclient.data.l[0] = message;
		e.xclient.data.l[1] = wparam;
		e.xclient.data.l[2] = lparam;
	}
	e.xclient.window = w;
	XSendEvent(dpy, w, False, NoEventMask, &e);
	return end();
}

int PostMessage(Window w, int message, int wparam, int lparam)
{
	return send(w, message, wparam, lparam);
}

int SendMessage(Window w, int message, int wparam, int lparam)
{
	send(w, message, wparam, lparam);
	return 0;
}

GC GetDC(Window w)
{
	GC gc;
	begin();
	gc = XCreateGC(dpy, w, 0, NULL);
	end();
	return gc;
}

int ReleaseDC(Window w, GC gc)
{
	begin();
	XFreeGC(dpy, gc);
	end();
	return 1;
}

int WinHelp(Window w, const char *file, unsigned command, unsigned data)
{
	const char *path = getenv("USER32_LOG");
	FILE *out = path ? fopen(path, "a") : stdout;
	if (!out)
		return 0;
	fprintf(out, "WinHelp %s %u %u\n", file, command, data);
	if (path)
		fclose(out);
	else
		fflush(out);
	return 1;
}
