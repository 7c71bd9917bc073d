/*
 * Stand-in for Windows' user32.dll (the desktop), for the programs running under Mono (which loads it as
 * libuser32.so). Only the calls User32Helpers.OpenKey makes: every window asked for by class exists (each class
 * gets its own handle), the window calls succeed, and SendMessage writes each key message it gets to standard
 * error, so that a run shows the keys typed into regedit.
 */
#include <stdio.h>
#include <string.h>

#define WM_KEYDOWN 0x100
#define WM_CHAR 0x102
#define MAX_WINDOWS 64

static char classes[MAX_WINDOWS][64];
static int window_count;

static int window_for(const char *className)
{
    int i;

    for (i = 0; i < window_count; i++)
        if (strcmp(classes[i], className ? className : "") == 0)
            return i + 1;
    if (window_count == MAX_WINDOWS)
        return 0;
    snprintf(classes[window_count], sizeof classes[0], "%s", className ? className : "");
    return ++window_count;
}

int FindWindow(const char *lpClassName, const char *lpWindowName)
{
    (void)lpWindowName;
    return window_for(lpClassName);
}

int FindWindowEx(int hwndParent, int hwndChildAfter, const char *lpszClass, const char *lpszWindow)
{
    (void)hwndParent;
    (void)hwndChildAfter;
    (void)lpszWindow;
    return window_for(lpszClass);
}

int ShowWindow(int hwnd, int command)
{
    (void)command;
    return hwnd > 0 && hwnd <= window_count;
}

int SetForegroundWindow(int hwnd)
{
    return hwnd > 0 && hwnd <= window_count;
}

int SetFocus(int hwnd)
{
    return hwnd;
}

int SendMessage(int hwnd, unsigned msg, int wParam, int lParam)
{
    const char *name = hwnd > 0 && hwnd <= window_count ? classes[hwnd - 1] : "?";

    (void)lParam;
    if (msg == WM_KEYDOWN)
        fprintf(stderr, "user32: %s WM_KEYDOWN key 0x%02x\n", name, (unsigned)wParam);
    else if (msg == WM_CHAR)
        fprintf(stderr, "user32: %s WM_CHAR '%c'\n", name, (char)wParam);
    else
        fprintf(stderr, "user32: %s message 0x%x wParam 0x%x\n", name, msg, (unsigned)wParam);
    return 0;
}
