/*
 * Stand-in for the Windows user32.dll entry points that the suite P/Invokes (Mono maps "user32"
 * here with <dllmap>). There is no suite project manager window on this machine: FindWindow
 * answers 0 (no window), so the programs write their messages to the console instead.
 */
#include <stddef.h>

/* FindWindow(class, title): the window found, here never one. */
void *FindWindow(const char *className, const char *windowName)
{
    (void)className;
    (void)windowName;
    return NULL;
}

void *FindWindowA(const char *className, const char *windowName)
{
    return FindWindow(className, windowName);
}
