/* Stand-in for the Windows shell's SHGetFileInfo (shell32.dll), which this host lacks. Mono loads
   it as libshell32.so from the calling assembly's folder. It gives the type name the shell gives a
   file type that no program is registered for, and no icons. */
#include <ctype.h>
#include <stdio.h>
#include <string.h>

#define SHGFI_ICON 0x100
#define SHGFI_TYPENAME 0x400

/* The shell's SHFILEINFO; its strings are char, as Mono marshals CharSet.Auto on Linux (UTF-8). */
typedef struct
{
  void *hIcon;
  int iIcon;
  int dwAttributes;
  char szDisplayName[260];
  char szTypeName[80];
} SHFILEINFO;

int SHGetFileInfo ( const char *pszPath, int dwAttributes, SHFILEINFO *psfi, int cbSizeFileInfo, int uFlags )
{
  (void)dwAttributes;
  (void)cbSizeFileInfo;
  if ( uFlags & SHGFI_ICON )
    return 0;

  if ( uFlags & SHGFI_TYPENAME )
  {
    /* The extension is what follows the last dot of the name, not of a folder. */
    const char *name = pszPath;
    for ( const char *c = pszPath; *c; c++ )
      if ( *c == '\\' || *c == '/' )
        name = c + 1;
    const char *dot = strrchr ( name, '.' );

    if ( dot == NULL || dot[1] == '\0' )
    {
      strcpy ( psfi->szTypeName, "File" );
    }
    else
    {
      char extension[sizeof psfi->szTypeName];
      size_t i = 0;
      for ( dot++; *dot && i < sizeof extension - 1; dot++ )
        extension[i++] = (char)toupper ( (unsigned char)*dot );
      extension[i] = '\0';
      snprintf ( psfi->szTypeName, sizeof psfi->szTypeName, "%s File", extension );
    }
  }
  return 1;
}
