/*
 * Stand-in for the Windows user32.dll entry points that the suite P/Invokes (Mono maps "user32"
 * here with <dllmap>). Its one window is the suite's project manager (class Saia52:SpmWClass),
 * answering with the rules of the add-on's Pg5Messaging stand-in: a device is the folder that
 * holds its .saia5pc file, a file is part of it when it lies in that folder, and adding a file
 * writes a section [File<n>] with Name=<file> and Linked=1 or 0 into the .saia5pc; deleting it
 * removes that section. The compiler's WM_COPYDATA lines are printed on the console; every other
 * message to that window is accepted and does nothing. No other window exists.
 * Strings travel as atoms of the kernel32 stand-in, libkernel32.so beside this library.
 * RegisterWindowMessage gives every message name the same id in every process.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

#define MSG_FIRST 0xC100u
#define MSG_COUNT (0x10000u - MSG_FIRST)
#define SPM_WINDOW ((void *)(uintptr_t)0x5350)
#define WM_COPYDATA 0x004Au
#define MAX_LINES 4096

static char *msg_names[MSG_COUNT];

/* The device last asked about. */
static char device[1024];

/* COPYDATASTRUCT as the compiler lays it out. */
struct copy_data
{
    uint32_t data;
    uint32_t size;
    const char *text;
};

unsigned int RegisterWindowMessage(const char *name);

/* An entry point of the kernel32 stand-in, whose atom table this process shares. */
static void *kernel32(const char *name)
{
    static void *lib;
    Dl_info info;
    char path[1024];
    const char *slash;

    if (lib == NULL && dladdr((void *)kernel32, &info) && info.dli_fname != NULL)
    {
        slash = strrchr(info.dli_fname, '/');
        snprintf(path, sizeof path, "%.*slibkernel32.so", slash ? (int)(slash - info.dli_fname + 1) : 0, info.dli_fname);
        lib = dlopen(path, RTLD_LAZY);
    }
    return lib != NULL ? dlsym(lib, name) : NULL;
}

/* The atom's string into out; 0 when there is none. */
static int atom_name(uintptr_t atom, char *out, int size)
{
    unsigned int (*get_name)(unsigned short, char *, int) = kernel32("GlobalGetAtomName");
    return atom != 0 && get_name != NULL && get_name((unsigned short)atom, out, size) > 0;
}

/* The file's name after its folder when that is the folder of dev (letter case ignored), else NULL. */
static const char *in_folder(const char *file, const char *dev)
{
    const char *f = strrchr(file, '/'), *d = strrchr(dev, '/');
    if (f == NULL || d == NULL || f - file != d - dev || strncasecmp(file, dev, (size_t)(f - file)) != 0)
        return NULL;
    return f + 1;
}

/* 1 when the line, up to its line end, is text (letter case ignored). */
static int is_line(const char *line, const char *text)
{
    size_t n = strlen(text);
    return strncasecmp(line, text, n) == 0 && (line[n] == '\0' || line[n] == '\r' || line[n] == '\n');
}

/*
 * Gives the file (named without its folder when it lies in the device folder) Linked=link in the
 * .saia5pc dev, adding its section when it has none; link -1 removes the section. 1 when written.
 */
static int set_file(const char *dev, const char *file, int link)
{
    char *lines[MAX_LINES], line[1024], text[1100];
    const char *name = in_folder(file, dev);
    int count = 0, i, section = -1, start = -1, end = -1, name_line = -1, number = 1, ok;
    FILE *f = fopen(dev, "r");

    if (f == NULL)
        return 0;
    while (count < MAX_LINES && fgets(line, sizeof line, f) != NULL)
        lines[count++] = strdup(line);
    fclose(f);
    if (name == NULL)
        name = file;
    snprintf(text, sizeof text, "Name=%s", name);
    for (i = 0; i < count; i++)
    {
        if (lines[i][0] == '[')
        {
            if (start >= 0 && end < 0)
                end = i;
            section = i;
        }
        else if (start < 0 && section >= 0 && is_line(lines[i], text))
        {
            start = section;
            name_line = i;
        }
    }
    if (start >= 0 && end < 0)
        end = count;
    for (;;)
    {
        snprintf(line, sizeof line, "[File%d]", number);
        for (i = 0; i < count && !is_line(lines[i], line); i++)
            ;
        if (i == count)
            break;
        number++;
    }

    f = fopen(dev, "w");
    if (f != NULL)
    {
        for (i = 0; i < count; i++)
        {
            if (i >= start && i < end && (link < 0 || strncasecmp(lines[i], "Linked=", 7) == 0))
                continue;
            fputs(lines[i], f);
            if (i == name_line)
                fprintf(f, "Linked=%d\n", link);
        }
        if (start < 0 && link >= 0)
            fprintf(f, "%s[File%d]\n%s\nLinked=%d\n\n", count > 0 && strchr(lines[count - 1], '\n') == NULL ? "\n" : "", number, text, link);
    }
    ok = f != NULL && fclose(f) == 0;
    for (i = 0; i < count; i++)
        free(lines[i]);
    return ok;
}

/* FindWindow: the project manager's window, no other. */
void *FindWindow(const char *class_name, const char *window_name)
{
    (void)window_name;
    return class_name != NULL && strcasecmp(class_name, "Saia52:SpmWClass") == 0 ? SPM_WINDOW : NULL;
}

/* SendMessage: the project manager's answer; 0 from any other window. */
intptr_t SendMessage(void *hwnd, unsigned int msg, uintptr_t wparam, uintptr_t lparam)
{
    char file[1024], dev[1024];
    unsigned short (*add_atom)(const char *);

    if (hwnd != SPM_WINDOW)
        return 0;
    if (msg == WM_COPYDATA)
    {
        const struct copy_data *data = (const struct copy_data *)lparam;
        if (data != NULL && data->text != NULL)
        {
            printf("%s\n", data->text);
            fflush(stdout);
        }
        return 1;
    }
    if (msg == RegisterWindowMessage("Saia52.FilePartOfDevice"))
    {
        if (!atom_name(wparam, file, sizeof file) || !atom_name((lparam >> 16) & 0xFFFF, dev, sizeof dev))
            return 0;
        strcpy(device, dev);
        return access(dev, F_OK) == 0 && in_folder(file, dev) != NULL;
    }
    if (msg == RegisterWindowMessage("Saia52.GetDevicePath"))
    {
        add_atom = kernel32("GlobalAddAtom");
        return device[0] != '\0' && add_atom != NULL ? add_atom(device) : 0;
    }
    if (msg == RegisterWindowMessage("Saia52.AddOrDeleteFile"))
    {
        if (!atom_name(lparam & 0xFFFF, dev, sizeof dev) || !atom_name((lparam >> 16) & 0xFFFF, file, sizeof file))
            return 0;
        strcpy(device, dev);
        return set_file(dev, file, wparam == 3 ? -1 : (wparam & 0x02) ? 0 : 1);
    }
    return 0;
}

/* PostMessage: the project manager's window accepts it; 0 reports failure for any other. */
intptr_t PostMessage(void *hwnd, unsigned int msg, uintptr_t wparam, uintptr_t lparam)
{
    (void)msg; (void)wparam; (void)lparam;
    return hwnd == SPM_WINDOW;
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
