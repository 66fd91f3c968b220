/* STAND-IN for the parts of user32.dll (Windows itself, a host) that the program calls, on X11.
 * Mono sends the program's DllImport of user32.dll here through a dllmap.
 * GetForegroundWindow gives the window with the X input focus (0 when none, or when the root window
 * has it), GetWindowThreadProcessId
 * the pid of the client owning a window through the X-Resource extension (with no window: this
 * process's pid), GetClassName the class of its WM_CLASS ("" when none).
 * Build: gcc -shared -fPIC -o libuser32.so user32.c -lX11 -lXRes */
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/extensions/XRes.h>
#include <pthread.h>
#include <string.h>
#include <unistd.h>

static Display *display;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* A window that is gone must not end the program. */
static int ignore_error(Display *d, XErrorEvent *e) { return 0; }

static Display *open_display(void)
{
    if (display == NULL) {
        XSetErrorHandler(ignore_error);
        display = XOpenDisplay(NULL);
    }
    return display;
}

void *GetForegroundWindow(void)
{
    Window focus = None;
    int revert;
    pthread_mutex_lock(&lock);
    if (open_display() != NULL) {
        XGetInputFocus(display, &focus, &revert);
        if (focus == PointerRoot || focus == DefaultRootWindow(display))
            focus = None;
    }
    pthread_mutex_unlock(&lock);
    return (void *)focus;
}

int GetWindowThreadProcessId(void *handle, int *processId)
{
    int pid = getpid();
    pthread_mutex_lock(&lock);
    if (handle != NULL && open_display() != NULL) {
        XResClientIdSpec spec = { (XID)handle, XRES_CLIENT_ID_PID_MASK };
        long count = 0;
        XResClientIdValue *ids = NULL;
        if (XResQueryClientIds(display, 1, &spec, &count, &ids) == Success) {
            for (long i = 0; i < count; i++)
                if (XResGetClientIdType(&ids[i]) == XRES_CLIENT_ID_PID)
                    pid = XResGetClientPid(&ids[i]);
            XResClientIdsDestroy(count, ids);
        }
    }
    pthread_mutex_unlock(&lock);
    if (processId != NULL)
        *processId = pid;
    return pid;
}

int GetClassName(void *hWnd, char *lpClassName, int nMaxCount)
{
    XClassHint hint = { NULL, NULL };
    int length = 0;
    if (nMaxCount <= 0)
        return 0;
    lpClassName[0] = '\0';
    pthread_mutex_lock(&lock);
    if (hWnd != NULL && open_display() != NULL && XGetClassHint(display, (Window)hWnd, &hint)) {
        if (hint.res_class != NULL) {
            strncpy(lpClassName, hint.res_class, nMaxCount - 1);
            lpClassName[nMaxCount - 1] = '\0';
            length = strlen(lpClassName);
        }
        XFree(hint.res_name);
        XFree(hint.res_class);
    }
    pthread_mutex_unlock(&lock);
    return length;
}
