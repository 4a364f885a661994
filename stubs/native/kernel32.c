/*
 * Stand-in for the Windows kernel32.dll entry points that the suite P/Invokes (Mono maps
 * "kernel32" here with <dllmap>). It does the real work that is called: reading an INI file.
 */
#include <ctype.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>

static char *trim(char *s)
{
    char *e;
    while (*s && isspace((unsigned char)*s))
        s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1]))
        *--e = '\0';
    return s;
}

static unsigned int copy_out(const char *value, char *out, unsigned int size)
{
    unsigned int n;
    if (out == NULL || size == 0)
        return 0;
    n = (unsigned int)strlen(value);
    if (n > size - 1)
        n = size - 1;
    memcpy(out, value, n);
    out[n] = '\0';
    return n;
}

/*
 * GetPrivateProfileStringA: the value of key in [section] of file; sections and keys match in
 * any letter case, the value is trimmed and loses one pair of surrounding quotes; the default
 * when the file, section or key is absent. Returns the number of characters copied.
 */
unsigned int GetPrivateProfileStringA(const char *section, const char *key, const char *def,
                                      char *out, unsigned int size, const char *file)
{
    char line[4096];
    int in_section = 0;
    FILE *f;

    if (def == NULL)
        def = "";
    f = (file != NULL && section != NULL && key != NULL) ? fopen(file, "r") : NULL;
    if (f == NULL)
        return copy_out(def, out, size);

    while (fgets(line, sizeof line, f) != NULL)
    {
        char *s = trim(line);
        char *eq;
        if (*s == '[')
        {
            char *end = strchr(s, ']');
            if (end != NULL)
                *end = '\0';
            in_section = strcasecmp(trim(s + 1), section) == 0;
            continue;
        }
        if (!in_section || *s == ';' || (eq = strchr(s, '=')) == NULL)
            continue;
        *eq = '\0';
        if (strcasecmp(trim(s), key) == 0)
        {
            char *value = trim(eq + 1);
            size_t n = strlen(value);
            if (n >= 2 && (value[0] == '"' || value[0] == '\'') && value[n - 1] == value[0])
            {
                value[n - 1] = '\0';
                value++;
            }
            fclose(f);
            return copy_out(value, out, size);
        }
    }
    fclose(f);
    return copy_out(def, out, size);
}

/*
 * Global atom table: GlobalAddAtom, GlobalGetAtomName, GlobalDeleteAtom. String atoms are
 * 0xC000..0xFFFF, the same string (any letter case) gives the same atom and counts one more
 * reference; the last GlobalDeleteAtom frees it.
 */
#include <stdlib.h>

#define ATOM_FIRST 0xC000u
#define ATOM_COUNT 0x4000u

static char *atom_names[ATOM_COUNT];
static unsigned int atom_refs[ATOM_COUNT];

unsigned short GlobalAddAtom(const char *name)
{
    unsigned int i, free_slot = ATOM_COUNT;
    if (name == NULL || *name == '\0' || strlen(name) > 255)
        return 0;
    for (i = 0; i < ATOM_COUNT; i++)
    {
        if (atom_names[i] == NULL)
        {
            if (free_slot == ATOM_COUNT)
                free_slot = i;
        }
        else if (strcasecmp(atom_names[i], name) == 0)
        {
            atom_refs[i]++;
            return (unsigned short)(ATOM_FIRST + i);
        }
    }
    if (free_slot == ATOM_COUNT)
        return 0;
    atom_names[free_slot] = strdup(name);
    atom_refs[free_slot] = 1;
    return (unsigned short)(ATOM_FIRST + free_slot);
}

/* The atom's string into out (size characters with the terminator); its length, 0 if unknown. */
unsigned int GlobalGetAtomName(unsigned short atom, char *out, int size)
{
    unsigned int i = (unsigned int)atom - ATOM_FIRST;
    if (atom < ATOM_FIRST || atom_names[i] == NULL || size <= 0)
        return 0;
    return copy_out(atom_names[i], out, (unsigned int)size);
}

/* 0 on success, else the atom. */
unsigned short GlobalDeleteAtom(unsigned short atom)
{
    unsigned int i = (unsigned int)atom - ATOM_FIRST;
    if (atom < ATOM_FIRST || atom_names[i] == NULL)
        return atom;
    if (--atom_refs[i] == 0)
    {
        free(atom_names[i]);
        atom_names[i] = NULL;
    }
    return 0;
}
