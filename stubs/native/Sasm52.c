/*
 * Stand-in for the suite assembler library Sasm52.dll, the entry point the configurator
 * P/Invokes (Mono maps "Sasm52" here with <dllmap>): the syntax check of a symbol name.
 */
#include <ctype.h>
#include <string.h>

enum
{
    SASM_OK = 0,
    PCD_FIRST_CHAR_INVALID = 1,
    PCD_INVALID_CHARACTERS = 2,
    PCD_SYMBOL_TOO_LONG = 4,
    PCD_SYMBOL_TOO_SHORT = 5
};

#define PCD_MAXSYMBOLLEN 80

/*
 * PcdIsSymbolValid: a symbol is 1..80 characters of letters, digits and '_', starting with a
 * letter or '_'; with accept_groups, group names may stand before it, each ending in '.' and
 * following the same rule (Group.Sub.Name).
 */
int PcdIsSymbolValid(const char *name, int accept_groups)
{
    size_t n, i;
    int part_start = 1;

    if (name == NULL || (n = strlen(name)) == 0)
        return PCD_SYMBOL_TOO_SHORT;
    if (n > PCD_MAXSYMBOLLEN)
        return PCD_SYMBOL_TOO_LONG;
    for (i = 0; i < n; i++)
    {
        unsigned char c = (unsigned char)name[i];
        if (part_start)
        {
            if (!isalpha(c) && c != '_')
                return i == 0 ? PCD_FIRST_CHAR_INVALID : PCD_INVALID_CHARACTERS;
            part_start = 0;
        }
        else if (c == '.' && accept_groups && i + 1 < n)
            part_start = 1;
        else if (!isalnum(c) && c != '_')
            return PCD_INVALID_CHARACTERS;
    }
    return SASM_OK;
}
