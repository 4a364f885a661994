/*
 * Stand-in for the suite's Spglib52.dll entry points that the configurator P/Invokes (Mono maps
 * "Spglib52.dll" here with <dllmap>).
 * - Molecules: a table of strings by number like the global atoms, for strings of any length
 *   (command lines handed between the suite's programs).
 * - SAIAGetUserName: the licensed user of the suite. No licence exists on this machine: it ALWAYS
 *   refuses (returns false with an empty name).
 */
#include <stdlib.h>
#include <string.h>

#define MOLECULE_FIRST 0xC000u
#define MOLECULE_COUNT 0x4000u

static char *molecules[MOLECULE_COUNT];

/* A new molecule holding name; 0 when the table is full or name is empty. */
unsigned short GlobalAddMolecule(const char *name)
{
    unsigned int i;
    if (name == NULL || *name == '\0')
        return 0;
    for (i = 0; i < MOLECULE_COUNT; i++)
    {
        if (molecules[i] == NULL)
        {
            molecules[i] = strdup(name);
            return (unsigned short)(MOLECULE_FIRST + i);
        }
    }
    return 0;
}

/* The molecule's string into out (max_len characters with the terminator); its length. */
int GlobalGetMoleculeName(unsigned short molecule, char *out, int max_len)
{
    unsigned int i = (unsigned int)molecule - MOLECULE_FIRST;
    size_t n;
    if (molecule < MOLECULE_FIRST || molecules[i] == NULL || out == NULL || max_len <= 0)
        return 0;
    n = strlen(molecules[i]);
    if (n > (size_t)max_len - 1)
        n = (size_t)max_len - 1;
    memcpy(out, molecules[i], n);
    out[n] = '\0';
    return (int)n;
}

void GlobalDeleteMolecule(unsigned short molecule)
{
    unsigned int i = (unsigned int)molecule - MOLECULE_FIRST;
    if (molecule < MOLECULE_FIRST || molecules[i] == NULL)
        return;
    free(molecules[i]);
    molecules[i] = NULL;
}

/* No licensed user: always refused. */
int SAIAGetUserName(char *name)
{
    if (name != NULL)
        name[0] = '\0';
    return 0;
}
