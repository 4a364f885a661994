/*
 * Stand-in for the Windows user32.dll entry points that the suite P/Invokes (Mono maps "user32"
 * here with <dllmap>). There is no suite project manager or other Win32 window on this machine:
 * FindWindow finds none (the programs write their messages to the console instead), and messages
 * to a window handle reach no one.
 * RegisterWindowMessage gives every message name the same id in every process.
 */
#include <stdint.h>
#include <string.h>
#include <strings.h>

#define MSG_FIRST 0xC100u
#define MSG_COUNT (0x10000u - MSG_FIRST)

static char *msg_names[MSG_COUNT];

/* FindWindow: no window of the suite exists here. */
void *FindWindow(const char *class_name, const char *window_name)
{
    (void)class_name;
    (void)window_name;
    return NULL;
}

void *FindWindowA(const char *class_name, const char *window_name)
{
    return FindWindow(class_name, window_name);
}

/* SendMessage: no window answers; the result is 0. */
intptr_t SendMessage(void *hwnd, unsigned int msg, uintptr_t wparam, uintptr_t lparam)
{
    (void)hwnd; (void)msg; (void)wparam; (void)lparam;
    return 0;
}

/* PostMessage: no window receives it; 0 reports failure. */
intptr_t PostMessage(void *hwnd, unsigned int msg, uintptr_t wparam, uintptr_t lparam)
{
    (void)hwnd; (void)msg; (void)wparam; (void)lparam;
    return 0;
}

/*
 * RegisterWindowMessage: an id in 0xC100..0xFFFF from a hash of the name (letter case ignored),
 * so that every process finds the same id; a different name already on that id moves on to the
 * next free one. 0 for an empty name.
 */
unsigned int RegisterWindowMessage(const char *name)
{
    uint32_t h = 2166136261u;
    unsigned int i, slot;
    const unsigned char *p;

    if (name == NULL || *name == '\0')
        return 0;
    for (p = (const unsigned char *)name; *p; p++)
    {
        unsigned char c = *p;
        if (c >= 'A' && c <= 'Z')
            c = (unsigned char)(c - 'A' + 'a');
        h = (h ^ c) * 16777619u;
    }
    for (i = 0; i < MSG_COUNT; i++)
    {
        slot = (h + i) % MSG_COUNT;
        if (msg_names[slot] == NULL)
        {
            msg_names[slot] = strdup(name);
            return MSG_FIRST + slot;
        }
        if (strcasecmp(msg_names[slot], name) == 0)
            return MSG_FIRST + slot;
    }
    return 0;
}
