using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vector.ODXStudio.Config;
using Vector.ODXToolset.ODX220Model;
using Vector.ODXToolset.ODX220Tools;
using Vector.ODXStudio.Log;
using Vector.ODXStudio.Helpers;

namespace Vector.ODXStudio.ProjectModel
{
  /// <summary>
  /// Project information about the currently loaded project.
  /// The settings are stored in the application user space.
  /// </summary>
  public class ProjectInfo
  {
    #region Constants

    /// <summary>
    /// Suffix for the VARCODE shortname, which is added to variant code file names
    /// </summary>
    private const string VARCODE_SUFFIX = "_VARCODE";

    #endregion

    #region Member variables

    /// <summary>
    /// Currently selected file
    /// </summary>
    private string mSelectedFile = null;

    /// <summary>
    /// ODXStudio project file
    /// </summary>
    private static ODXStudioProject mOdxStudioProject;

    // Part of singleton implementation
    private static readonly object mLock = new object();
    /// <summary>
    /// volatile keeps the double-checked test in Instance from seeing a half-built object on
    /// another thread.
    /// </summary>
    private static volatile ProjectInfo mInstance;

    /// <summary>
    /// Project file changed flag
    /// </summary>
    private bool mHasProjectConfigurationChanges = false;

    #endregion

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="odxStudioProject">Currently loaded project</param>
    public ProjectInfo ( ODXStudioProject odxStudioProject )
    {
      // These lists are created only here; Reset clears them in place, so any caller holding a
      // reference sees them emptied.
      OdxFileInfos = new List<OdxFileInfo> ( );
      MasterDataFileInfos = new List<OdxFileInfo> ( );

      PhysicalProjectPathFileNameExt = string.Empty;
      LogicalProjectPathFileNameExt = string.Empty;
      IsProjectWritable = true;
      IsTemporaryProject = false;
      mHasProjectConfigurationChanges = false;
      CurrentCategory = null;
      SaveCount = 0;

      // The project is held in a static field, so it is shared by every instance.
      mOdxStudioProject = odxStudioProject;
    }
    #endregion

    #region Singleton

    /// <summary>
    /// Singleton pattern: returns the singleton instance
    /// </summary>
    /// <param name="odxStudioProject">Project</param>
    /// <returns>Singleton instance</returns>
    public static ProjectInfo Instance ( ODXStudioProject odxStudioProject )
    {
      // The outer check skips the lock once the instance exists; the inner check stops two threads
      // that both passed the outer check from each creating one.
      if ( mInstance == null )
      {
        lock ( mLock )
        {
          if ( mInstance == null )
          {
            mInstance = new ProjectInfo ( odxStudioProject );
          }
        }
      }

      // Every call replaces the project used for lookups, even when the instance already existed,
      // so the constructor argument only matters on the first call.
      mOdxStudioProject = odxStudioProject;
      return mInstance;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Available project items
    /// </summary>
    public List<OdxFileInfo> OdxFileInfos { get; set; }

    /// <summary>
    /// Possible master data references of the loaded ODX files
    /// </summary>
    public List<OdxFileInfo> MasterDataFileInfos { get; set; }

    /// <summary>
    /// Gets or sets the physical project file position and the file name
    /// </summary>
    public string PhysicalProjectPathFileNameExt { get; set; }

    /// <summary>
    /// Gets the path of the current project file
    /// </summary>
    public string PhysicalProjectPath
    {
      // These getters give empty strings whenever the stored path does not name an existing file,
      // not just when it is empty.
      get
      {
        // If there is a project loaded...
        if ( File.Exists ( PhysicalProjectPathFileNameExt ) )
          return Path.GetDirectoryName ( PhysicalProjectPathFileNameExt );

        // Else, the default path
        return string.Empty;
      }
    }

    ///<summary>
    ///Projekt File Name without extension
    ///</summary>
    public string PhysicalProjectFileName
    {
      get
      {
        // If there is a project loaded...
        if ( File.Exists ( PhysicalProjectPathFileNameExt ) )
          return Path.GetFileNameWithoutExtension ( PhysicalProjectPathFileNameExt );

        // Else, the default path
        return string.Empty;
      }
    }

    ///<summary>
    ///Projekt File Name with extension
    ///</summary>
    public string PhysicalProjectFileNameExt
    {
      get
      {
        // If there is a project loaded...
        if ( File.Exists ( PhysicalProjectPathFileNameExt ) )
          return Path.GetFileName ( PhysicalProjectPathFileNameExt );

        // Else, the default path
        return string.Empty;
      }
    }

    ///<summary>
    ///File Name plus path and file extension of input project file
    ///</summary>
    public string LogicalProjectPathFileNameExt { get; set; }

    /// <summary>
    /// Gets the path of the current project file
    /// </summary>
    public string LogicalProjectPath
    {
      get
      {
        // If there is a project loaded...
        if ( File.Exists ( LogicalProjectPathFileNameExt ) )
          return Path.GetDirectoryName ( LogicalProjectPathFileNameExt );

        // Else, the default path
        return string.Empty;
      }
    }

    ///<summary>
    ///Projekt File Name without extension
    ///</summary>
    public string LogicalProjectFileName
    {
      get
      {
        // If there is a project loaded...
        if ( File.Exists ( LogicalProjectPathFileNameExt ) )
          return Path.GetFileNameWithoutExtension ( LogicalProjectPathFileNameExt );

        // Else, the default path
        return string.Empty;
      }
    }

    ///<summary>
    ///String File Name with extension
    ///</summary>
    public string LogicalProjectFileNameExt
    {
      get
      {
        // If there is a project loaded...
        if ( File.Exists ( LogicalProjectPathFileNameExt ) )
          return Path.GetFileName ( LogicalProjectPathFileNameExt );

        // Else, the default path
        return string.Empty;
      }
    }

    /// <summary>
    /// Property: is the project file writable?
    /// </summary>
    public bool IsProjectWritable { get; set; }

    ///<summary>
    /// Project is loaded flag
    ///</summary>
    public bool IsProjectLoaded
    {
      get
      {
        // True only if a path is set and that file is still present on disk.
        return !string.IsNullOrEmpty ( PhysicalProjectPathFileNameExt ) && File.Exists ( PhysicalProjectPathFileNameExt );
      }
    }

    ///<summary>
    /// Flag is set, if the project is a temporary project (some files might have been split)
    ///</summary>
    public bool IsTemporaryProject { get; set; }

    ///<summary>
    /// Flag is set, if the loaded project is a PDX project (also internal project file always gets the XProject file extension)
    ///</summary>
    public bool IsPdxProject
    {
      get
      {
        // LogicalProjectFileNameExt is empty when the logical file does not exist, so this is then
        // false.
        return LogicalProjectFileNameExt.EndsWith ( ".pdx", StringComparison.InvariantCultureIgnoreCase );
      }
    }

    /// <summary>
    /// Gets or sets the project configuration changed flag
    /// </summary>
    public bool HasProjectConfigurationChanges
    {
      get
      {
        return mHasProjectConfigurationChanges;
      }
      set
      {
        // The event fires only on a real change, so repeated sets to the same value do not refresh
        // the UI.
        if ( mHasProjectConfigurationChanges != value )
        {
          mHasProjectConfigurationChanges = value;
          // Notify UI controls that the title contains an information marker now - and vice versa
          GlobalEventHook.Instance.RaiseGlobalEvent ( GlobalEventHook.EventType.ProjectModelInfoChanged, null, null );
        }
      }
    }

    /// <summary>
    /// Gets the OdxFileInfo category for currently selected file
    /// </summary>
    public OdxFileInfo.OdxCategory SelectedFileCategory
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets or sets the currently selected file
    /// </summary>
    public string SelectedFile
    {
      get
      {
        return mSelectedFile;
      }
      set
      {
        mSelectedFile = value;
        if ( !string.IsNullOrEmpty ( mSelectedFile ) )
        {
          // Each non-empty set builds a ProjectFileInfo, which calls the shell and scans every
          // project item.
          ProjectFileInfo projectFileInfo = GetProjectFileInfo ( mSelectedFile );
          // Files not recognized as ODX files get category None.
          SelectedFileCategory = projectFileInfo.OdxFileInfo.IsOdxFile ? projectFileInfo.OdxFileInfo.Category : OdxFileInfo.OdxCategory.None;
        }
        else
          SelectedFileCategory = OdxFileInfo.OdxCategory.None;
      }
    }

    ///<summary>
    /// Current ODX category object
    ///</summary>
    public VOdxCategory CurrentCategory
    {
      get;
      set;
    }

    /// <summary>
    /// A simple save count which is incremented on every save command
    /// </summary>
    public long SaveCount
    {
      get;
      set;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Return the name of the file which is currently loaded.
    /// </summary>
    /// <returns>Name of the file or empty if no file is loaded</returns>
    public string GetCurrentFile ( )
    {
      // A set CurrentCategory takes priority; if it is not found in its root's category view, the
      // result is empty and SelectedFile is not used.
      if ( CurrentCategory != null )
      {
        VOdxCategoryView catView = new VOdxCategoryView ( CurrentCategory.GetRootElement ( ) );
        foreach ( KeyValuePair<string, VOdxCategory> entry in catView )
        {
          // Entries are matched by reference, not by content.
          if ( entry.Value == CurrentCategory )
            return Path.GetFileName ( entry.Value.OdxFileInfo.FileName );
        }
      }
      else if ( !string.IsNullOrEmpty ( SelectedFile ) )
      {
        return Path.GetFileName ( SelectedFile );
      }

      return string.Empty;
    }

    /// <summary>
    /// Return the project relative path of the file which is currently being loaded.
    /// </summary>
    /// <returns>File path or empty if no file is loaded</returns>
    public string GetCurrentFilePath ( )
    {
      string absoluteFilePath = GetCurrentFileAbsolutePath ( );
      // GetCurrentFileAbsolutePath returns a directory, e.g. with project path "C:\Proj" and
      // directory "C:\Proj\Sub" the result is "Sub"; the project directory itself gives empty.
      if ( !string.IsNullOrEmpty ( absoluteFilePath ) )
      {
        // Remove the path part to the project directory
        if ( absoluteFilePath == PhysicalProjectPath )
          return string.Empty;
        else if ( string.IsNullOrEmpty ( PhysicalProjectPath ) )
          return absoluteFilePath;
        else
          return absoluteFilePath.Replace ( PhysicalProjectPath + "\\", string.Empty );
      }

      return string.Empty;
    }

    /// <summary>
    /// Return the project absolute path of the file which is currently being loaded.
    /// </summary>
    /// <returns>File path or empty if no file is loaded</returns>
    public string GetCurrentFileAbsolutePath ( VOdxElement element = null )
    {
      // Priority is the given element, then CurrentCategory, then SelectedFile; each gives the
      // directory of its file, not the file path.
      if ( element != null && element.OdxFileInfo != null )
      {
        return Path.GetDirectoryName ( element.OdxFileInfo.FileName );
      }
      else if ( CurrentCategory != null && CurrentCategory.OdxFileInfo != null )
      {
        return Path.GetDirectoryName ( CurrentCategory.OdxFileInfo.FileName );
      }
      else if ( !string.IsNullOrEmpty ( SelectedFile ) )
      {
        return Path.GetDirectoryName ( SelectedFile );
      }

      return string.Empty;
    }

    ///<summary>
    ///Retrun: The short name of the first variant coding file in the project. Empty string if there is no variant coding file.
    ///</summary>
    public string GetCurrentFileFirstReferencedEcuShortname ( )
    {
      if ( CurrentCategory != null )
      {
        VEcuConfig ecuConfig = CurrentCategory as VEcuConfig;
        if ( ecuConfig != null )
        {
          string fullName = ecuConfig.GetShortName ( );

          // Every occurrence of the suffix is removed, e.g. "ABS_VARCODE" becomes "ABS".
          return fullName.Replace ( VARCODE_SUFFIX, string.Empty );
        }
      }

      return string.Empty;
    }

    /// <summary>
    /// Lists all available OdxFileInfo as a string list.
    /// </summary>
    public List<string> OdxFileInfosAsStringList ( )
    {
      return OdxFileInfos.Select ( info => info.File ).ToList ( );
    }

    /// <summary>
    /// Lists all master data OdxFileInfo as a string list.
    /// </summary>
    public List<string> MasterDataFileInfosAsStringList ( )
    {
      return MasterDataFileInfos.Select ( info => info.File ).ToList ( );
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Query a given project file information
    /// </summary>
    /// <param name="file"></param>
    /// <returns></returns>
    public ProjectFileInfo GetProjectFileInfo ( string file )
    {
      // No caching: each call creates a new object and rescans the project against the current
      // project path.
      return new ProjectFileInfo ( file, mOdxStudioProject, PhysicalProjectPath );
    }

    /// <summary>
    /// Reset all settings
    /// </summary>
    public void Reset ( )
    {
      // SelectedFile and SelectedFileCategory are left as they are.
      PhysicalProjectPathFileNameExt = string.Empty;
      LogicalProjectPathFileNameExt = string.Empty;
      // The field is written directly, so no ProjectModelInfoChanged event is raised on reset.
      mHasProjectConfigurationChanges = false;

      IsProjectWritable = true;
      IsTemporaryProject = false;

      OdxFileInfos.Clear ( );
      MasterDataFileInfos.Clear ( );

      CurrentCategory = null;
      SaveCount = 0;
    }

    #endregion
  }
}
