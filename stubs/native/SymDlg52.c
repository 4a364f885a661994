/*
 * Stand-in for the suite's SymDlg52.dll, the dialog that lets the user pick a symbol of the
 * controller program (Mono maps "SymDlg52" here with <dllmap>). There is no such dialog here:
 * it answers as if the user pressed Cancel, with empty results.
 */
#include <string.h>

struct PCDBFSDLG2DATA
{
    const char *pszTitle;
    const char *pszDevicePath;
    const char *pszFilePaths;
    unsigned int msgHelpMessage;
    unsigned int dwTypeFlags;
    const char *pszGroupTemplate;
    const char *pszSymbolMasks;
    unsigned int dwOptionsFlags;
    const char *pszCurrentSymbol;
    char szSymbol[81];
    char szType[11];
    char szValue[129];
    char szComment[81];
};

/* Cancel: returns false, the symbol, type, value and comment empty. */
int PcdBrowseForSymbolDlg2(int parent, struct PCDBFSDLG2DATA *data)
{
    (void)parent;
    if (data != NULL)
    {
        data->szSymbol[0] = '\0';
        data->szType[0] = '\0';
        data->szValue[0] = '\0';
        data->szComment[0] = '\0';
    }
    return 0;
}
