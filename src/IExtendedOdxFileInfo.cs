using System.IO;
using Vector.ODXStudio.Config;

namespace Vector.ODXStudio.ProjectModel
{
  /// <summary>
  /// Adds category shortname, element ID and latest revision to an OdxFileInfo;
  /// TryGetExtendedOdxFileInfo reports whether these could be filled from the given file
  /// information.
  /// </summary>
  public interface IExtendedOdxFileInfo
  {
    ///<summary>
    /// Category shortname (only for internal reference)
    ///</summary>
    string CategoryShortname { get; set; }

    ///<summary>
    /// Element ID (internal shortnames etc.)
    ///</summary>
    string Id { get; set; }

    /// <summary>
    /// The latest revision
    /// </summary>
    string LatestRevision { get; set; }

    /// <summary>
    /// Takes a file information object and tries to create an extended OdxFileInfo.
    /// </summary>
    /// <param name="odxFileInfo">File information object</param>
    /// <returns>True if the extended OdxFileInfo can be determined.</returns>
    bool TryGetExtendedOdxFileInfo ( OdxFileInfo odxFileInfo );
  }
}
