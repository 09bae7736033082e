using System.IO;
using Vector.ODXToolset.ODX220Model;
using Vector.ODXToolset.ODX220Tools;
using Vector.ODXStudio.Config;

namespace Vector.ODXStudio.ProjectModel
{
  /// <summary>
  /// General information about a file in the project
  /// </summary>
  public class ProjectFileInfo
  {
    /// <summary>
    /// Project file flag - is set if the file is part of the project file itself
    /// </summary>
    public bool IsProjectFile { get; set; }

    /// <summary>
    /// The file name
    /// </summary>
    public string File { get; set; }

    /// <summary>
    /// The file type
    /// </summary>
    public string Type { get; set; }

    /// <summary>
    /// The project item group release,
    /// e.g. BaseVariants, AntiTheftVariants, SharedData etc.
    /// </summary>
    public string ItemGroup { get; set; }

    /// <summary>
    /// The category e.g. BaseVariants
    /// </summary>
    public string Category { get; set; }

    /// <summary>
    /// The file revision
    /// </summary>
    public string Revision { get; set; }

    ///<summary>
    /// The file CRC checksum
    /// </summary>
    public string Crc { get; set; }

    ///<summary>
    /// The timestamp of the file
    /// </summary>
    public string Timestamp { get; set; }

    /// <summary>
    /// Flag if the item group has the set revision as its current revision
    /// </summary>
    public bool HasCurrentRevision { get; set; }

    /// <summary>
    /// File information object
    /// </summary>
    public FileInfo FileInfo { get; set; }

    ///<summary>
    /// ODxFileInformation. Contains the file name of a file type, the category shortname and so on.
    ///</summary>
    public OdxFileInfo OdxFileInfo { get; set; }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="file">File name</param>
    /// <param name="odxStudioProject">Project</param>
    /// <param name="physicalProjectPath">If the path was no absolute path information it is completed relative to the project file</param>
    public ProjectFileInfo ( string file, ODXStudioProject odxStudioProject, string physicalProjectPath )
    {
      // IsProjectFile stays false, and ItemGroup, Category, Revision, Crc and Timestamp stay null,
      // unless a project item's location matches this file below.
      File = file;
      IsProjectFile = false;
      // With SHGFI_USEFILEATTRIBUTES the shell takes the type name from the name's extension, so
      // the file does not need to exist; the result is empty if the shell call fails.
      Type = ShellServices.GetFileType ( file );
      FileInfo = new FileInfo ( File );
      OdxFileInfo = new OdxFileInfo ( File );

      // File location where to find the file - if relative path, it is completed with the projects path
      string fileFullPath = System.IO.Path.GetFullPath ( System.IO.Path.Combine ( physicalProjectPath, file ) ).ToLowerInvariant ( );

      // Collect project file information
      foreach ( var itemGroup in odxStudioProject.ProjectItems )
      {
        // Every item of every item group is compared with the file; a match copies that group's
        // name and category and the item's revision into this object.
        foreach ( var item in itemGroup.Item )
        {
          // Physical location from project file (project handler on comparison)
          string fileLocation = System.IO.Path.GetFullPath ( System.IO.Path.Combine ( physicalProjectPath, item.Location ) ).ToLowerInvariant ( );
          // Both sides are lowercased, so the path match ignores case, e.g. "Data\ECU.odx" matches
          // "data\ecu.ODX".
          if ( fileLocation == fileFullPath )
          {
            IsProjectFile = true;
            ItemGroup = itemGroup.Name;
            Category = itemGroup.Category;
            Revision = item.Revision;
            // An item without file information leaves Crc and Timestamp null.
            if ( item.FileInfo != null )
            {
              Crc = item.FileInfo.CRC;
              Timestamp = item.FileInfo.Timestamp;
            }

            // True only when this item's revision string equals the group's current revision
            // exactly.
            HasCurrentRevision = item.Revision == itemGroup.CurrentRevision;

            break;
          }
        }
      }

    }
  }
}
