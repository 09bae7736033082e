using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace Vector.ODXStudio.ProjectModel
{
  /// <summary>
  /// Thin wrappers over the Windows shell SHGetFileInfo call for a file's type name and icon.
  /// </summary>
  public static class ShellServices
  {
    private const Int32 SHGFI_ICON = 0x000000100;     // get icon 
    private const Int32 SHGFI_SMALLICON = 0x000000001; // get small icon 
    private const Int32 SHGFI_LARGEICON = 0x000000000;    // get large icon 
    private const Int32 SHGFI_OPENICON = 0x000000002; // get open icon 
    private const Int32 SHGFI_LINKOVERLAY = 0x000008000;    // put a link overlay on icon 
    private const Int32 SHGFI_SELECTED = 0x000010000;    // show icon in selected state 

    private const Int32 SHGFI_TYPENAME = 0x000000400; // get type name

    /// <summary>
    /// Makes the shell work from the name and the given attributes without opening the file.
    /// </summary>
    private const Int32 SHGFI_USEFILEATTRIBUTES = 0x000000010;     // use passed dwFileAttribute 

    [DllImport ( "user32" )]
    private static extern bool DestroyIcon ( IntPtr hIcon );

    /// <summary>
    /// The layout must match the native SHFILEINFO structure that the shell fills in; the fixed
    /// string sizes set the size passed with each call.
    /// </summary>
    [StructLayout ( LayoutKind.Sequential, CharSet = CharSet.Auto )]
    private struct SHFILEINFO
    {
      public IntPtr hIcon;
      public int iIcon;
      public int dwAttributes;
      [MarshalAs ( UnmanagedType.ByValTStr, SizeConst = 260 )]
      public string szDisplayName;
      [MarshalAs ( UnmanagedType.ByValTStr, SizeConst = 80 )]
      public string szTypeName;
    }

    [DllImport ( "shell32.dll", CharSet = CharSet.Auto )]
    private static extern Int32 SHGetFileInfo ( string pszPath,
                                                Int32 dwAttributes,
                                                ref SHFILEINFO psfi,
                                                Int32 cbSizeFileInfo,
                                                Int32 uFlags );

    /// <summary>
    /// Returns the type of the indicated file, for example "Text Document"
    /// </summary>
    /// <param name="path">The Path to the file.</param>
    /// <returns>String identifiying the type of the file</returns>
    public static string GetFileType ( string path )
    {
      SHFILEINFO shellInfo = new SHFILEINFO ( );
      // The type name buffer is filled with 80 spaces; Trim below removes the padding left after
      // the name.
      shellInfo.szTypeName = new string ( ' ', 80 );

      int flags = SHGFI_TYPENAME |
                  SHGFI_USEFILEATTRIBUTES;

      // A return of zero means failure, which gives an empty type name.
      int ret = SHGetFileInfo ( path, 0, ref shellInfo, Marshal.SizeOf ( shellInfo ), flags );

      if ( ret != 0 )
      {
        return shellInfo.szTypeName.Trim ( );
      }
      else
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// Returns the associated icon of the indicated file
    /// </summary>
    /// <param name="strFilePath">The Path to the file.</param>
    /// <param name="bLargeIcon">true if it is large icon otherwtise false</param>
    /// <param name="extensionOnly">If this parameter is false, the specified path is subject to validation.
    /// <para>If this parameter is true, the specified path is not subject to validation. 
    /// This flag can improve performance but should only be used when the specified path identifies
    /// an existing file, because the system bases the selection of the icon to return on the specified path.</para>
    /// </param>
    /// <returns>Icon object</returns>
    public static Icon GetAssociatedIcon ( string strFilePath, bool bLargeIcon, bool extensionOnly )
    {
      SHFILEINFO shfi = new SHFILEINFO();
      // SHGFI_LARGEICON is zero, so asking for a large icon just leaves out the small flag.
      int flags = SHGFI_ICON |
                  (bLargeIcon ? SHGFI_LARGEICON : SHGFI_SMALLICON);

      if ( extensionOnly )
      {
        flags |= SHGFI_USEFILEATTRIBUTES;
      }

      Icon icon = null;

      if ( 0 != SHGetFileInfo ( strFilePath, (Int32) FileAttributes.Normal, ref shfi, Marshal.SizeOf ( shfi ), flags ) )
      {
        IntPtr hIcon = shfi.hIcon;
        // The result stays null when the call fails or returns no icon handle.
        if ( !hIcon.Equals ( IntPtr.Zero ) )
        {
          // The clone owns a copy, so the shell's handle can be destroyed.
          icon = (Icon) Icon.FromHandle ( hIcon ).Clone ( );
        }

        DestroyIcon ( hIcon );
      }

      return icon;
    }
  }
}
