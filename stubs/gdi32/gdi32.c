/* Stand-in for the one gdi32.dll call of the installer's start path (FenviNia.AppHelpers.InstallFonts):
   AddFontResourceW answers how many fonts the file adds, 1 for a font file that exists, else 0. */
#include <stdint.h>
#include <unistd.h>

int AddFontResourceW(const uint16_t *fileName)
{
    char path[4096];
    int i = 0;
    for (; fileName && fileName[i] && i < (int)sizeof(path) - 1; i++)
        path[i] = fileName[i] == '\\' ? '/' : (char)fileName[i];
    path[i] = 0;
    return i > 0 && access(path, R_OK) == 0 ? 1 : 0;
}
