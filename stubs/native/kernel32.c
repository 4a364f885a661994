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
