using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vector.Common.Common;
using Vector.ODXStudio.Config;
using Vector.ODXStudio.Helpers;
using Vector.ODXStudio.Log;
using Vector.ODXToolset.ODX220Model;

namespace Vector.ODXStudio.ProjectModel
{
    /// <summary>
    /// This class implements the API access of the ODX Studio configuration
    /// </summary>
    public class ProjectApi
    {
        #region Member

        private static volatile ProjectApi mInstance;
        private static readonly object mLock = new object();

        // Odx Studio project
        private static ODXStudioProject mOdxStudioProject;

        // Path to root folder of physical project
        private static string mPhysicalProjectPath;

        // The extended ODX file info
        private static IExtendedOdxFileInfo mExtendedOdxFileInfo;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor to initialize member values
        /// </summary>
        private ProjectApi(ODXStudioProject odxStudioProject, string physicalProjectPath, IExtendedOdxFileInfo extendedOdxFileInfo)
        {
            mOdxStudioProject = odxStudioProject;
            mPhysicalProjectPath = physicalProjectPath;
            mExtendedOdxFileInfo = extendedOdxFileInfo;
        }

        #endregion

        #region Instance
        /// <summary>This function is always called when the ODX studio opens another project.
        /// No new instance is created to save memory.
        /// The existing constructor variables are overwritten by the new values without creating a new object</summary>
        public static ProjectApi Instance(ODXStudioProject odxStudioProject, string physicalProjectPath, IExtendedOdxFileInfo extendedOdxFileInfo)
        {
            // Double-checked creation. The outer test skips the lock once the instance exists. The
            // inner test, under the lock, keeps two first callers from both constructing one.
            // mInstance is volatile, so the outer read sees a fully constructed object.
            if (mInstance == null)
            {
                bool gotLock = false;
                try
                {
                    // The ref overload sets gotLock only once the lock is held, so the finally
                    // block exits the monitor only if it was really entered.
                    Monitor.Enter(mLock, ref gotLock);

                    if (mInstance == null)
                    {
                        mInstance = new ProjectApi(odxStudioProject, physicalProjectPath, extendedOdxFileInfo);
                    }
                }
                finally
                {
                    if (gotLock)
                    {
                        Monitor.Exit(mLock);
                    }
                }
            }

            // Every call overwrites the shared static fields, even after the instance exists, so
            // all holders of the returned object work on the project passed in the latest call.
            // The constructor sets the same values, so on the first call the fields are simply
            // written twice.
            mOdxStudioProject = odxStudioProject;
            mPhysicalProjectPath = physicalProjectPath;
            mExtendedOdxFileInfo = extendedOdxFileInfo;
            return mInstance;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Proves whether or not the specified relative sub-path matches with a sub-path stored in the project file.
        /// </summary>
        /// <param name="subpath">The relative path of a folder. It´s relative to the project's path.</param>
        public bool IsProjectSubFolder(string subpath)
        {
            // Null or empty never matches. The comparison ignores case, so "Data" and "DATA" name
            // the same folder.
            if (String.IsNullOrEmpty(subpath))
            {
                return false;
            }

            if (mOdxStudioProject != null)
            {
                return mOdxStudioProject.ProjectItems.Where(
                    group => group.Type == ODXStudioProjectItemGroupType.FOLDER).
                    Any(
                        group => group.Item.Any(
                            item => String.Equals(item.Location, subpath, StringComparison.InvariantCultureIgnoreCase)));
            }
            return false;
        }

        /// <summary>
        /// Returns the project folder item for the specified folder
        /// </summary>
        /// <param name="subpath">The relative path of a folder. It´s relative to the project's path.</param>
        /// <param name="grouptItem">Returns the item if it is part of the project, else null</param>
        /// <returns>
        /// false, if does not matched.
        /// true, if group item was found
        /// </returns>
        public bool TryGetProjectFolderItem(string subpath, out ODXStudioProjectItemGroupItem grouptItem)
        {
            grouptItem = null;
            // A null subpath compares unequal to every stored location, so it returns false.
            if (mOdxStudioProject != null)
            {
                foreach (ODXStudioProjectItemGroup group in mOdxStudioProject.ProjectItems)
                {
                    if (group.Type != ODXStudioProjectItemGroupType.FOLDER)
                    {
                        continue;
                    }

                    foreach (ODXStudioProjectItemGroupItem item in group.ItemArrayList)
                    {
                        if (item.Location.Equals(subpath, StringComparison.InvariantCultureIgnoreCase))
                        {
                            grouptItem = item;
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Proves whether or not the specified relative sub-path matches with a master data folder.
        /// </summary>
        /// <param name="subpath">The relative path of a folder. It´s relative to the project's path.</param>
        public bool IsMasterDataFolder(string subpath)
        {
            if (String.IsNullOrEmpty(subpath))
            {
                return false;
            }

            if (mOdxStudioProject != null)
            {
                // Master data items are files, so a folder matches when it directly contains a
                // listed file. Item "MD\ecu.odx" matches "MD" but neither "MD\sub" nor the root.
                // GetDirectoryName yields null for a root path, and that case is filtered out.
                return mOdxStudioProject.ProjectItems.Where(
                    group => group.Type == ODXStudioProjectItemGroupType.MASTER_DATA_FOLDER).
                    Any(
                        group => group.Item.Select(
                            item => Path.GetDirectoryName(item.Location)).
                            Any(itemSubPath => itemSubPath != null && String.Equals(itemSubPath, subpath, StringComparison.InvariantCultureIgnoreCase)));
            }
            return false;
        }

        /// <summary>
        /// Proves whether or not the specified relative sub-path matches with a backup folder.
        /// </summary>
        /// <param name="subpath">The relative path of a folder. It´s relative to the project's path.</param>
        public bool IsBackupFolder(string subpath)
        {
            if (String.IsNullOrEmpty(subpath))
            {
                return false;
            }

            if (mOdxStudioProject != null)
            {
                return mOdxStudioProject.ProjectItems.
                    Where(group => group.Type == ODXStudioProjectItemGroupType.BACKUP_FOLDER).
                    Any(group => group.Item.Any(item => String.Equals(item.Location, subpath, StringComparison.InvariantCultureIgnoreCase)));
            }
            return false;
        }

        /// <summary>
        /// Proves whether or not the specified relative sub-path matches with a default folder stored in the project file.
        /// </summary>
        /// <param name="subpath">The relative path of a folder. It´s relative to the project's path.</param>
        public bool IsDefaultFolder(string subpath)
        {
            if (String.IsNullOrEmpty(subpath))
            {
                return false;
            }

            if (mOdxStudioProject != null)
            {
                return mOdxStudioProject.ProjectItems.Where(
                    group => group.Type == ODXStudioProjectItemGroupType.DEFAULT_FOLDER).
                    Any(
                        group => group.Item.Any(
                            item => String.Equals(item.Location, subpath, StringComparison.InvariantCultureIgnoreCase)));
            }
            return false;
        }

        /// <summary>
        /// Proves whether or not the specified relative path of a file matches with a file path stored in the project file.
        /// </summary>
        /// <param name="location">The relative path of a file. It´s relative to the project's path.</param>
        public bool IsProjectFile(string location)
        {
            if (String.IsNullOrEmpty(location))
            {
                return false;
            }

            if (mOdxStudioProject == null)
            {
                return false;
            }

            return mOdxStudioProject.ProjectItems.Where(
                group => (group.Type == ODXStudioProjectItemGroupType.FILE_ODX) || (group.Type == ODXStudioProjectItemGroupType.FILE_NON_ODX)).
                Any(group => group.Item.Any(item => String.Equals(item.Location, location, StringComparison.InvariantCultureIgnoreCase)));
        }


        /// <summary>
        /// This functions updates the revision property of the file with the given location
        /// </summary>
        /// <param name="location">The relative path of a file. It´s relative to the project's path.</param>
        /// <param name="newRevision">The updated new revision </param>
        public bool UpdateRevision(string location, string newRevision)
        {
            if (String.IsNullOrEmpty(location))
            {
                return false;
            }

            if (mOdxStudioProject == null)
            {
                return false;
            }

            foreach (ODXStudioProjectItemGroup group in mOdxStudioProject.ProjectItems)
            {
                if ((group.Type != ODXStudioProjectItemGroupType.FILE_ODX) &&
                    (group.Type != ODXStudioProjectItemGroupType.FILE_NON_ODX))
                {
                    continue;
                }

                foreach (ODXStudioProjectItemGroupItem item in group.Item)
                {
                   if (String.Equals(item.Location, location, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // A revision is written only when it differs, and it goes to both the item
                        // and its group's CurrentRevision. The event fires on every match, changed
                        // or not, and carries the absolute file path.
                        if (newRevision != item.Revision)
                        {
                            group.CurrentRevision = newRevision;
                            item.Revision = newRevision;
                        }

                        GlobalEventHook.Instance.RaiseGlobalEvent(GlobalEventHook.EventType.FILE_REVISION_CHANGED, Path.GetFullPath(Path.Combine(mPhysicalProjectPath, item.Location)), null);
                        
                        // The first matching item ends the search, even if another group lists the
                        // same location.
                        return true;
                   }
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the project item object with all information
        /// </summary>
        /// <param name="location">The relative path of a file. It´s relative to the project's path.</param>
        /// <returns>Returns the project group item or null</returns>
        public ODXStudioProjectItemGroup GetProjectItemGroupByLocation(string location)
        {
            if (String.IsNullOrEmpty(location))
            {
                return null;
            }

            if (mOdxStudioProject != null)
            {
                return mOdxStudioProject.ProjectItems.Where(
                    group => (group.Type == ODXStudioProjectItemGroupType.FILE_ODX) || (group.Type == ODXStudioProjectItemGroupType.FILE_NON_ODX)).
                    FirstOrDefault(group => group.Item.Any(
                        item => String.Equals(item.Location, location, StringComparison.InvariantCultureIgnoreCase)));
            }
            return null;
        }

        /// <summary>
        /// Gets the project item object with all information by using the projectname from a file or folder
        /// The method can always return null, if a name is selected, but not create in the project
        /// </summary>
        /// <param name="name">The project item name </param>
        public ODXStudioProjectItemGroup GetProjectItemGroupByName(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return null;
            }

            if (mOdxStudioProject != null)
            {
                // The name is compared with ==, which is ordinal and case-sensitive, unlike the
                // location lookups. Only file groups are searched.
                return mOdxStudioProject.ProjectItems.Where(
                    group => (group.Type == ODXStudioProjectItemGroupType.FILE_ODX) || (group.Type == ODXStudioProjectItemGroupType.FILE_NON_ODX)).
                    FirstOrDefault(group => group.Name == name);
            }
            return null;
        }

        /// <summary>
        /// This functions returns the default project group item for a folder category
        /// </summary>
        /// <param name="location">The relative path of a file or folder. It´s relative to the project's path.</param>
        /// <returns>Returns the default project group item or null</returns>
        public ODXStudioProjectItemGroupItem GetDefaultProjectItemGroupItem(string location)
        {
            if (String.IsNullOrEmpty(location))
            {
                return null;
            }

            if (mOdxStudioProject != null)
            {
                return mOdxStudioProject.ProjectItems.Where(
                    group => (group.Type == ODXStudioProjectItemGroupType.DEFAULT_FOLDER)).
                    SelectMany(group => group.Item, (group, item) => item).
                    FirstOrDefault(item => String.Equals(item.Location, location, StringComparison.InvariantCultureIgnoreCase));
            }
            return null;
        }

        /// <summary>
        /// This function returns the project group item which consist of location, revision and folder category
        /// </summary>
        /// <param name="location">The relative path of a file. It´s relative to the project's path.</param>
        /// <returns>Returns group item with the information of the file or null</returns>
        public ODXStudioProjectItemGroupItem GetProjectItemGroupItem(string location)
        {
            if (String.IsNullOrEmpty(location))
            {
                return null;
            }

            if (mOdxStudioProject != null)
            {
                return mOdxStudioProject.ProjectItems.
                Where(group => (group.Type == ODXStudioProjectItemGroupType.FILE_ODX) || (group.Type == ODXStudioProjectItemGroupType.FILE_NON_ODX)).
                SelectMany(group => group.Item, (group, item) => item).
                FirstOrDefault(item => String.Equals(item.Location, location, StringComparison.InvariantCultureIgnoreCase));
            }
            return null;
        }

        /// <summary>
        /// Creates a non project sub-folder if not exist at first. If the sub-path is set to the project configuration
        /// the project sub-path will be removed at first.
        /// </summary>
        /// <param name="path">Absolute path or relative path (relative to project) of folder to creat.</param>
        /// <returns>true, if the creation was successful.</returns>
        public bool CreateNonProjectFolder(string path)
        {
            try
            {
                string relativePath, absPath;
                if (!TryGetAbsAndRelPath(path, out absPath, out relativePath))
                {
                    throw new Exception(string.Format(@"Could not extract absolute and relative path from '{0}'", path));
                }

                // If this sub-path is set to the project configuration - exclude this folder
                if (IsProjectSubFolder(relativePath))
                {
                    // Only the configuration entry is removed here. The folder on disk is created
                    // or touched below and stays outside the project.
                    ExcludeProjectFolder(relativePath);
                }

                if (!Directory.Exists(absPath))
                {
                    Directory.CreateDirectory(absPath);
                }
                // degrade the folder up in the current modified DateTime.
                else
                {
                    DirectoryInfo dir = new DirectoryInfo(absPath);
                    if( null != dir.Parent )
                    {
                        // The existing folder is moved to a Guid-named sibling and straight back,
                        // so it ends at the same path. The Guid keeps the temporary name from
                        // clashing with a real sibling. If the second move throws, the folder
                        // stays under the Guid name and the catch returns false. A folder without
                        // a parent, such as a drive root, is left as it is.
                        dir.MoveTo(Path.GetFullPath(dir.Parent.FullName + "/" + Guid.NewGuid()));
                        dir.MoveTo(absPath);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Logging.LogMessage(new LogMessageObject(string.Format("Error during directory creation. Message: {0}\nSource: {1}\nTrace: {2} Creation aborted.", ex.Message, ex.Source, ex.StackTrace), LogMessageObject.LogLevel.FATAL, "Dir creation"));
                MessageBox.Show(Localizer.Instance().GetLanguageString("msg_ErrorDuringDirCreation", false), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Creates a project sub-folder if not exist at first.
        /// </summary>
        /// <param name="path">Absolute path or relative path (relative to project) of folder to creat.</param>
        /// <returns>true, if the creation was successful.</returns>
        public bool CreateProjectFolder(string path)
        {
            try
            {
                string relativePath, absPath;
                if (!TryGetAbsAndRelPath(path, out absPath, out relativePath))
                {
                    throw new Exception(string.Format(@"Could not extract absolute and relative path from '{0}'", path));
                }

                ODXStudioProjectItemGroupItem projectItem;
                if (TryGetProjectFolderItem(relativePath, out projectItem))
                {
                    // The lookup ignores case, so this only rewrites the stored location with the
                    // caller's spelling. No new entry is added for an existing item.
                    projectItem.Location = relativePath;
                }
                else if (!NewProjectFolder(relativePath))
                {
                    throw new Exception(string.Format(@"Could not create a new project folder item '{0}' in project file.", relativePath));
                }

                if (Directory.Exists(absPath))
                {
                    DirectoryInfo dir = new DirectoryInfo(absPath);
                    if (null != dir.Parent)
                    {
                        // The same round trip through a Guid-named sibling as in
                        // CreateNonProjectFolder. A failing second move leaves the folder under
                        // the Guid name, and the method returns false.
                        dir.MoveTo(Path.GetFullPath(dir.Parent.FullName + "/" + Guid.NewGuid()));
                        dir.MoveTo(absPath);
                    }
                }
                else
                {
                    Directory.CreateDirectory(absPath);
                }

                return true;
            }
            catch (Exception ex)
            {
                Logging.LogMessage(new LogMessageObject(string.Format("Error during directory creation. Message: {0}\nSource: {1}\nTrace: {2} Creation aborted.", ex.Message, ex.Source, ex.StackTrace), LogMessageObject.LogLevel.FATAL, "Dir creation"));
                MessageBox.Show(Localizer.Instance().GetLanguageString("msg_ErrorDuringDirCreation", false), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Creates a project's backup folder if not exist at first
        /// </summary>
        /// <param name="subpath">The relative path to the project's path</param>
        public bool CreateBackupFolder(string subpath)
        {
            // An existing backup entry returns false without touching the disk. So false means
            // "already present" as well as failure.
            if (IsBackupFolder(subpath))
            {
                return false;
            }

            try
            {
                string path = Path.Combine(mPhysicalProjectPath, subpath);

                // The configuration entry is added before the directory is created. A failing
                // CreateDirectory ends in the catch with the entry already added.
                if (NewBackupFolder(subpath))
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                Logging.LogMessage(new LogMessageObject(string.Format("Error during backup directory creation. Message: {0}\nSource: {1}\nTrace: {2} Creation aborted.", ex.Message, ex.Source, ex.StackTrace), LogMessageObject.LogLevel.FATAL, "Dir creation"));
                MessageBox.Show(Localizer.Instance().GetLanguageString("msg_ErrorDuringDirCreation", false), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return false;
        }

        /// <summary>
        /// Deletes any folder if exist (config folder will be removed).
        /// </summary>
        /// <param name="path">Absolute path or relative path (relative to project) of folder to delete.</param>
        /// <param name="showMsgBox">if set to <c>true</c> a MessageBox appears which says: "Delete error".</param>
        /// <returns>true, if the deletion was successful.</returns>
        public bool DeleteFolder(string path, bool showMsgBox)
        {
            try
            {
                string location = GetLocation(path);

                // DeleteProjectFolder handles folders listed in the configuration. For any other
                // folder, or when it returns false for another reason, the non-recursive
                // Directory.Delete runs. That call throws for a missing or non-empty directory,
                // which ends in the catch. DeleteProjectFolder shows its own message box whatever
                // showMsgBox is.
                if (!DeleteProjectFolder(location))
                {
                    Directory.Delete(Path.Combine(mPhysicalProjectPath, path));
                }
            }
            catch (Exception ex)
            {
                Logging.LogMessage(new LogMessageObject("Error during directory deletion. Message: " + ex.Message + "\nSource: " + ex.Source + "\nTrace: " + ex.StackTrace + " Deletion aborted.", LogMessageObject.LogLevel.FATAL, "DirDeletion"));

                if (showMsgBox)
                {
                    MessageBox.Show(Localizer.Instance().GetLanguageString("msg_ErrorDuringDirDeletion", false), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes a project sub-folder if exist.
        /// </summary>
        /// <param name="subpath">The relative path to the project´s path</param>
        /// <returns>true, if the deletion was successful.</returns>
        public bool DeleteProjectFolder(string subpath)
        {
            // sub-path isn´t part of project
            if (!IsProjectSubFolder(subpath))
            {
                return false;
            }

            // sub-path can´t removed from project file
            if (!RemoveProjectFolder(subpath))
            {
                return false;
            }

            try
            {
                // The configuration entry is already gone at this point. A missing directory
                // returns false with the configuration changed.
                string path = Path.Combine(mPhysicalProjectPath, subpath);

                if (!Directory.Exists(path))
                {
                    return false;
                }

                // This delete is non-recursive, so a directory with content throws and ends in the
                // catch. The configuration entry stays removed.
                Directory.Delete(path);
            }
            catch (Exception ex)
            {
                Logging.LogMessage(new LogMessageObject(string.Format("Error during directory deletion. Message: {0}\nSource: {1}\nTrace: {2} Deletion aborted.", ex.Message, ex.Source, ex.StackTrace), LogMessageObject.LogLevel.FATAL, "Dir deletion"));
                MessageBox.Show(Localizer.Instance().GetLanguageString("msg_ErrorDuringDirDeletion", false), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes a project's backup folder if exist
        /// </summary>
        /// <param name="subpath">The relative path to the project's path</param>
        /// <returns>true, it the deletion was successful.</returns>
        public bool DeleteBackupFolder(string subpath)
        {
            // sub-path isn´t part of project
            if (!IsBackupFolder(subpath))
            {
                return false;
            }

            // sub-path can´t removed from project file
            if (!RemoveBackupFolder(subpath))
            {
                return false;
            }

            try
            {
                // As in DeleteProjectFolder, the backup entry is removed before the disk is
                // touched. A missing directory returns false with the entry gone.
                string path = Path.Combine(mPhysicalProjectPath, subpath);

                if (!Directory.Exists(path))
                {
                    return false;
                }

                ProjectFileHelpers.DeleteDirectory(new DirectoryInfo(path), false);
            }
            catch (Exception ex)
            {
                Logging.LogMessage(new LogMessageObject(string.Format("Error during directory deletion. Message: {0}\nSource: {1}\nTrace: {2} Deletion aborted.", ex.Message, ex.Source, ex.StackTrace), LogMessageObject.LogLevel.FATAL, "Dir deletion"));
                MessageBox.Show(Localizer.Instance().GetLanguageString("msg_ErrorDuringDirDeletion", false), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes any file if exist.
        /// </summary>
        /// <param name="location">Relative path (relative to project) of file to delete.</param>
        /// <param name="suppressReadOnlyConfirmation">if set to <c>true</c> do the actual deletion without any further confirmation.</param>
        /// <returns>true, if the deletion was successful.</returns>
        public bool DeleteProjectFile(string location, bool suppressReadOnlyConfirmation = false)
        {
            bool ret = true;
            try
            {
                FileInfo file = new FileInfo(Path.Combine(mPhysicalProjectPath, location));

                if (file.Exists)
                {
                    if (!suppressReadOnlyConfirmation)
                    {
                        var attributes = File.GetAttributes(file.FullName);
                        // Only read-only files trigger the question. Declining returns false
                        // before anything is deleted from disk or from the configuration.
                        if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly &&
                            DialogResult.Yes != MessageBox.Show(string.Format(Localizer.Instance().GetLanguageString("msg_DeleteReadOnlyFile", false), location), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                        {
                            return false;
                        }
                    }
                    // FileInfo.Delete fails on a read-only file, so the attributes are reset
                    // first. With suppressReadOnlyConfirmation set, read-only files are deleted
                    // without asking.
                    File.SetAttributes(file.FullName, FileAttributes.Normal);
                    file.Delete();
                }

                // The configuration entry is removed even when no file existed on disk, so a
                // dangling entry is cleaned up too.
                if (IsProjectFile(location))
                {
                    RemoveProjectFile(location);
                }
            }
            catch (Exception ex)
            {
                Logging.LogMessage(new LogMessageObject(string.Format("Error during file deletion. Message: {0}\nSource: {1}\nTrace: {2} Deletion aborted.", ex.Message, ex.Source, ex.StackTrace), LogMessageObject.LogLevel.FATAL, "File deletion"));
                MessageBox.Show(Localizer.Instance().GetLanguageString("msg_ErrorDuringFileDeletion", false), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Includes a sub-folder to the project config if doesn´t exist.
        /// </summary>
        /// <param name="subpath">The relative path to the project´s path</param>
        /// <returns>true, if the action was successful.</returns>
        public bool IncludeProjectFolder(string subpath)
        {
            // sub-path is part of project
            if (IsProjectSubFolder(subpath))
            {
                // False here also means "already included", not only failure.
                return false;
            }

            //add sub-path to the project file
            return NewProjectFolder(subpath);
        }

        /// <summary>
        /// Includes all project folder that match a path
        /// </summary>
        /// <param name="subpath">The path including the subfolders</param>
        public void IncludeProjectFolders(string subpath)
        {
            if (string.IsNullOrWhiteSpace(subpath))
            {
                return;
            }

            var separator = new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            // Both separator kinds count, and empty segments are dropped. "A/B\C\" includes "A",
            // "A\B" and "A\B\C", joined with Path.DirectorySeparatorChar.
            string[] dirs = subpath.Split(separator, StringSplitOptions.RemoveEmptyEntries);

            string tmp = string.Empty;
            foreach (string dir in dirs)
            {
                if (!string.IsNullOrEmpty(tmp))
                {
                    tmp += Path.DirectorySeparatorChar;
                }
             
                tmp += dir;
                // The result is ignored. Levels already in the project return false and are simply
                // passed over.
                IncludeProjectFolder(tmp);
            }
        }
        
        /// <summary>
        /// Excludes sub-path from the project configuration
        /// </summary>
        /// <param name="subpath">The relative path to the project´s path</param>
        /// <returns>true, if the action was successful. (sub-path was part of the project and has been removed, else was already removed)</returns>
        public bool ExcludeProjectFolder(string subpath)
        {
            if (IsProjectSubFolder(subpath))
            {
                return RemoveProjectFolder(subpath);
            }
            // False also covers a folder that was never included.
            return false;
        }

        /// <summary>
        /// Includes a file to the project config if doesn´t exist.
        /// </summary>
        /// <param name="groupname">Name of the group</param>
        /// <param name="category">The file category</param>
        /// <param name="isOdx">if set to <c>true</c> the file is an ODX file, else non ODX.</param>
        /// <param name="location">The relative path to the project´s path</param>
        /// <param name="revision">Revision of configuration file</param>
        /// <returns>true, if the action was successful</returns>
        public bool IncludeProjectFile(string groupname, string category, bool isOdx, string location, string revision)
        {
            // file is part of project - don´t add it
            if (IsProjectFile(location))
            {
                // False also covers a file already listed, in which case no second entry is added.
                return false;
            }

            //add file to the project file
            return NewProjectFile(groupname, category, isOdx, location, revision);
        }

        ///<summary>
        ///Excludes file from the project config if found
        /// </summary> 
        /// <param name="location">The relative path to the project´s path</param>
        /// <returns>true, if the action was successful (file was part of the project and has been removed, else it was already not part of the project)</returns>
        public bool ExcludeProjectFile(string location)
        {
            if (IsProjectFile(location))
            {
                return RemoveProjectFile(location);
            }
            return false;
        }

        /// <summary>
        /// Rename a project folder and all items in the project config that belong to this sub-folder
        /// </summary>
        /// <param name="oldSubpath">The current relative path to the project´s path</param>
        /// <param name="newSubpath">The new relative path to the project´s path</param>
        /// <returns>true, if renaming was successful</returns>
        public bool RenameProjectFolder(string oldSubpath, string newSubpath)
        {
            // try to rename sub-folder
            if (!RenameNonProjectFolder(oldSubpath, newSubpath))
            {
                return false;
            }

            // changes the save sub-path
            if (!ExcludeProjectFolder(oldSubpath) ||
                !IncludeProjectFolder(newSubpath))
            {
                // The directory was already moved on disk before this check, and that move is not
                // undone on this path. Exclude returns false when oldSubpath was not a project
                // folder, and Include returns false when newSubpath already was one.
                return false;
            }

            // If no active project return true.
            if (mOdxStudioProject == null)
            {
                return true;
            }

            // renames the sub-path of all items under the sub-folder in the project config
            char separator = Path.DirectorySeparatorChar;
            if (mOdxStudioProject.ProjectItems != null)
            {
                foreach (ODXStudioProjectItemGroup group in mOdxStudioProject.ProjectItems)
                {
                    foreach (ODXStudioProjectItemGroupItem item in group.Item)
                    {
                        // The trailing separator keeps old "A" from matching a sibling such as
                        // "AB\X". With old "A" and new "B", the location "A\X\Y" becomes "B\X\Y".
                        // Every item under the old folder is rewritten, folders and files alike,
                        // and the entry for the new folder itself was added by IncludeProjectFolder
                        // above.
                        string subPathWithSep = oldSubpath + separator;
                        if (item.Location.StartsWith(subPathWithSep, StringComparison.InvariantCultureIgnoreCase))
                        {
                            item.Location = newSubpath + separator + item.Location.Substring(subPathWithSep.Length);
                        }
                    }
                }
            }

            // Item locations were changed in place, bypassing the add and remove helpers, so the
            // configuration is marked as changed here.
            ProjectInfo.Instance(mOdxStudioProject).HasProjectConfigurationChanges = true;
            return true;
        }

        /// <summary>
        /// Rename a non project folder
        /// </summary>
        /// <param name="oldSubpath">The current relative path to the project´s path</param>
        /// <param name="newSubpath">The new relative path to the project´s path</param>
        /// <returns>true, if renaming was successful</returns>
        public bool RenameNonProjectFolder(string oldSubpath, string newSubpath)
        {
            try
            {
                string oldPath = Path.Combine(mPhysicalProjectPath, oldSubpath);
                string newPath = Path.Combine(mPhysicalProjectPath, newSubpath);
                // Directory.Move throws when the target exists or the source is missing. The catch
                // reports this and returns false.
                Directory.Move(oldPath, newPath);

                return true;
            }
            catch (Exception ex)
            {
                Logging.LogMessage(new LogMessageObject(string.Format("Error during directory renaming. Message: {0}\nSource: {1}\nTrace: {2} Creation aborted.", ex.Message, ex.Source, ex.StackTrace), LogMessageObject.LogLevel.FATAL, "Dir rename"));
                MessageBox.Show(Localizer.Instance().GetLanguageString("msg_ErrorDuringDirRename", false), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Rename a project file and update the project config file if necessary
        /// </summary>
        public bool RenameProjectFile(string oldFilename, string newFilename)
        {
            // Rename the file
            if (!RenameNonProjectFile(oldFilename, newFilename))
            {
                return false;
            }

            //first get the old ODXStudioProjectItemGroupItem object
            ProjectFileInfo projectNewFileInfo = new ProjectFileInfo(newFilename, mOdxStudioProject, mPhysicalProjectPath);
            // Both names are expected as absolute paths under the project. GetLocation turns them
            // into the relative locations the configuration stores.
            string oldLocation = GetLocation(oldFilename);
            string newLocation = GetLocation(newFilename);
            // Group and item are looked up by the old location before anything is changed. The
            // later ExcludeProjectFile drops the old group once its last item is gone.
            ODXStudioProjectItemGroup groupArrayItem = GetProjectItemGroupByLocation(oldLocation);
            ODXStudioProjectItemGroupItem groupItem = GetProjectItemGroupItem(oldLocation);

            //only remove and include if the file was part of the config project, otherwise not necessary.
            if ((groupItem != null) && (groupArrayItem != null))
            {
                //the function gets us a valid OdxFileInfo object, so we can proof if it is a ODX file or not
                if (projectNewFileInfo.OdxFileInfo.IsOdxFile)
                {
                    //test first if the rename is possible
                    if (mExtendedOdxFileInfo.TryGetExtendedOdxFileInfo(projectNewFileInfo.OdxFileInfo))
                    {
                        // The short name becomes the group name. NewProjectFile adds the item to
                        // an existing group of that name, so files sharing a short name share one
                        // group. The item keeps its old revision.
                        string categoryShortname = mExtendedOdxFileInfo.CategoryShortname;
                        if (!string.IsNullOrEmpty(categoryShortname))
                        {
                            //first include then exclude, so that if the include fails we don't delete something we couldn't include
                            if (IncludeProjectFile(categoryShortname, groupArrayItem.Category, true, newLocation, groupItem.Revision) &&
                                ExcludeProjectFile(oldLocation))
                            {
                                return true;
                            }
                            else
                            {
                                // Include returns false when newLocation is already a project
                                // file. In that case nothing is excluded, and the non-ODX fallback
                                // below is not tried.
                                return false;
                            }
                        }
                    }
                }
                
                //if the file is not a ODX file or if the analysis to get the shortname is not possible do this.
                //here the group name is just a path, because we have already an extension 
                if (IncludeProjectFile(@".\" + newLocation, groupArrayItem.Category, false, newLocation, groupItem.Revision) &&
                    ExcludeProjectFile(oldLocation))
                {
                    return true;
                }
            }
            // Reached when the old file was not in the configuration, or when the fallback include
            // or exclude failed. The file stays renamed on disk in every case.
            return false;
        }

        /// <summary>
        ///  Rename a file without updating the project config file
        /// </summary>
        public bool RenameNonProjectFile(string oldFilename, string newFilename)
        {
            // A relative name resolves against the process's current directory, not the project
            // root. MoveTo throws when the target already exists, and the catch turns that into
            // false.
            FileInfo file = new FileInfo(oldFilename);

            try
            {
                file.MoveTo(newFilename);
                return true;
            }
            catch (Exception ex)
            {
                Logging.LogMessage(new LogMessageObject(string.Format("Error during renaming of file. Rename aborted. {0}", ex.Message), LogMessageObject.LogLevel.FATAL, "File rename"));
                MessageBox.Show(Localizer.Instance().GetLanguageString("msg_ErrorDuringFileRename", false), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Determines whether or not the item file with the specified name is part of the project's configuration.
        /// </summary>
        public bool HasProjectFileItem(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return false;
            }

            if (mOdxStudioProject != null)
            {
                // Only ODX file groups count here, and only those holding at least one item.
                return mOdxStudioProject.ProjectItems.Where(
                    group => group.Type == ODXStudioProjectItemGroupType.FILE_ODX).
                    Any(group => group.Name == name && group.Item.Length > 0);
            }
            return false;
        }

        /// <summary>
        /// Returns the relative path of the first default folder item that match to the specified folder category.
        /// </summary>
        public string GetDefaultSubDir(ODXStudioProjectItemGroupItemFolderCategory folderCategory)
        {
            if (mOdxStudioProject == null)
            {
                // An empty string stands both for "no project" and for "no default folder of this
                // category".
                return string.Empty;
            }

            if (mOdxStudioProject.ProjectItems != null)
            {
                foreach (ODXStudioProjectItemGroup group in mOdxStudioProject.ProjectItems)
                {
                    if (group.Type != ODXStudioProjectItemGroupType.DEFAULT_FOLDER)
                    {
                        continue;
                    }

                    foreach (ODXStudioProjectItemGroupItem itemObject in group.Item)
                    {
                        if (itemObject.FolderCategory == folderCategory)
                        {
                            // The first match in group order wins, even if several default folders
                            // share a category.
                            return (itemObject.Location);
                        }
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the relative path of the first default folder item that match to the specified folder category.
        /// </summary>
        public string GetDefaultSubDir(VOdxTagEnum cat)
        {
            string subDir = string.Empty;
            // ODX_ECUSHAREDDATA and ODX_DIAGLAYERCONTAINER both use OTHERS. Any tag not listed
            // here yields an empty string.
            switch (cat)
            {
                case VOdxTagEnum.ODX_BASEVARIANT:
                    subDir = GetDefaultSubDir(ODXStudioProjectItemGroupItemFolderCategory.BASE_VARIANT);
                    break;
                case VOdxTagEnum.ODX_ECUVARIANT:
                    subDir = GetDefaultSubDir(ODXStudioProjectItemGroupItemFolderCategory.ECU_VARIANT);
                    break;
                case VOdxTagEnum.ODX_ECUSHAREDDATA:
                    subDir = GetDefaultSubDir(ODXStudioProjectItemGroupItemFolderCategory.OTHERS);
                    break;
                case VOdxTagEnum.ODX_PROTOCOL:
                    subDir = GetDefaultSubDir(ODXStudioProjectItemGroupItemFolderCategory.PROTOCOL);
                    break;
                case VOdxTagEnum.ODX_MEMORY:
                    subDir = GetDefaultSubDir(ODXStudioProjectItemGroupItemFolderCategory.MEMORY);
                    break;
                case VOdxTagEnum.ODX_DIAGLAYERCONTAINER:
                    subDir = GetDefaultSubDir(ODXStudioProjectItemGroupItemFolderCategory.OTHERS);
                    break;
                case VOdxTagEnum.ODX_FIRE:
                    subDir = GetDefaultSubDir(ODXStudioProjectItemGroupItemFolderCategory.VEHICLE_INFORMATION);
                    break;
                case VOdxTagEnum.ODX_FLASH:
                    subDir = GetDefaultSubDir(ODXStudioProjectItemGroupItemFolderCategory.FLASH);
                    break;
            }
            return subDir;
        }

        /// <summary>
        /// Gets the relative path (relative to project) to file.
        /// </summary>
        /// <param name="fullPath">The absolute path</param>
        /// <returns>Returns a relative path to the project root folder.</returns>
        public string GetLocation(string fullPath)
        {
            // The project root itself maps to an empty location. Every lookup here treats an empty
            // location as "no item".
            if (fullPath == mPhysicalProjectPath)
            {
                return string.Empty;
            }

            // The project path plus a backslash is removed. For project "C:\P", the path
            // "C:\P\Data\a.odx" gives "Data\a.odx". A path not under the project comes back
            // unchanged. This replacement is case-sensitive, unlike the location lookups, which
            // ignore case.
            return fullPath.Replace(mPhysicalProjectPath + @"\", string.Empty);
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Includes a project sub-folder in the project configuration.
        /// </summary>
        /// <param name="subpath">The relative path to the project´s path</param>
        /// <returns>true, if the action was successful</returns>
        private bool NewProjectFolder(string subpath)
        {
            if (mOdxStudioProject == null)
            {
                return false;
            }

            // Ancestors are included before the folder itself, so the configuration does not hold
            // a folder without its parent folders. Each nested NewProjectFolder call finds its own
            // parent already included and stops climbing at once.
            IncludeAllParentDirectories(new DirectoryInfo(PathUtility.Get.Combine(mPhysicalProjectPath, subpath)).Parent);

            ODXStudioProjectItemGroup groupFolderItem = null;

            // Folder items go into the first FOLDER group, and a new group is created only when
            // none exists. There is no duplicate check here; the public callers test
            // IsProjectSubFolder first.
            if (mOdxStudioProject.ProjectItems.Length > 0)
            {
                foreach (ODXStudioProjectItemGroup item in mOdxStudioProject.ProjectItems)
                {
                    if (item.Type == ODXStudioProjectItemGroupType.FOLDER)
                    {
                        groupFolderItem = item;
                        break;
                    }
                }
            }

            if (groupFolderItem == null)
            {
                groupFolderItem = new ODXStudioProjectItemGroup { Type = ODXStudioProjectItemGroupType.FOLDER, Name = "Folder Item", Category = "Folder" };
                mOdxStudioProject.ProjectItemsArrayList.Add(groupFolderItem);
            }

            {
                ODXStudioProjectItemGroupItem groupItem = new ODXStudioProjectItemGroupItem { Location = subpath };
                groupFolderItem.ItemArrayList.Add(groupItem);

                ProjectInfo.Instance(mOdxStudioProject).HasProjectConfigurationChanges = true;
                return true;
            }
        }

        /// <summary>
        /// Includes a project's backup folder in the project configuration
        /// </summary>
        /// <param name="subpath">The relative path to the project´s path</param>
        private bool NewBackupFolder(string subpath)
        {
            if (mOdxStudioProject == null)
            {
                return false;
            }

            ODXStudioProjectItemGroup groupItemFolder = null;

            // This loop has no break, unlike the one in NewProjectFolder, so the last
            // BACKUP_FOLDER group receives the item. Parent folders are not included for backup
            // folders.
            foreach (ODXStudioProjectItemGroup item in mOdxStudioProject.ProjectItems)
            {
                if (item.Type == ODXStudioProjectItemGroupType.BACKUP_FOLDER)
                {
                    groupItemFolder = item;
                }
            }

            if (groupItemFolder == null)
            {
                groupItemFolder = new ODXStudioProjectItemGroup { Type = ODXStudioProjectItemGroupType.BACKUP_FOLDER, Name = "Backup Folder Item", Category = "Backup-Folder" };
                mOdxStudioProject.ProjectItemsArrayList.Add(groupItemFolder);
            }

            {
                ODXStudioProjectItemGroupItem groupItem = new ODXStudioProjectItemGroupItem { Location = subpath };
                groupItemFolder.ItemArrayList.Add(groupItem);

                ProjectInfo.Instance(mOdxStudioProject).HasProjectConfigurationChanges = true;
                return true;
            }
        }

        /// <summary>
        /// Includes a project file in the project configuration.
        /// </summary>
        /// <param name="groupname">The name of the group</param>
        /// <param name="category">The category of the file</param>
        /// <param name="isOdx">Is file a ODX file</param>
        /// <param name="location">The relative path to the project´s path</param>
        /// <param name="revision">The revision of the configuration file</param>
        private bool NewProjectFile(string groupname, string category, bool isOdx, string location, string revision)
        {
            if (mOdxStudioProject == null)
            {
                return false;
            }

            // Parent folders are included first, so a file is not added to the configuration
            // without its folders.
            IncludeAllParentDirectoriesOfFile(location);

            // create a project item object if it not already exist
            if (GetProjectItemGroupByName(groupname) == null)
            {
                // Category, type and CurrentRevision are set only when a new group is created. An
                // existing group of this name keeps its own values and only receives the item.
                ODXStudioProjectItemGroup groupItemFile = new ODXStudioProjectItemGroup { Type = isOdx ? ODXStudioProjectItemGroupType.FILE_ODX : ODXStudioProjectItemGroupType.FILE_NON_ODX, Name = groupname, Category = category, CurrentRevision = revision };
                mOdxStudioProject.ProjectItemsArrayList.Add(groupItemFile);
            }

            // The item goes to the first file group with this name, whether it existed or was just
            // created. The type of an existing group is not compared with isOdx.
            foreach (ODXStudioProjectItemGroup groupItem in mOdxStudioProject.ProjectItems)
            {
                // check if the parameter property file type is valid
                if (groupItem.Type == ODXStudioProjectItemGroupType.FILE_ODX || groupItem.Type == ODXStudioProjectItemGroupType.FILE_NON_ODX)
                {
                    // search the object with the same GroupName to add it here
                    if (groupItem.Name == groupname)
                    {
                        ODXStudioProjectItemGroupItem	item = new ODXStudioProjectItemGroupItem { Location = location, Revision = revision };
                        groupItem.ItemArrayList.Add(item);

                        ProjectInfo.Instance(mOdxStudioProject).HasProjectConfigurationChanges = true;
                        return true;
                    }
                }
            }
            return false;
        }

        private void IncludeAllParentDirectoriesOfFile(string filePath)
        {
            var file = new FileInfo(PathUtility.Get.Combine(mPhysicalProjectPath, filePath));
            DirectoryInfo dir = file.Directory;
            IncludeAllParentDirectories(dir);
        }

        /// <summary>
        /// Includes all parent directories
        /// </summary>
        /// <remarks>
        /// The method must not fail, so no checks on project context are necessary.
        /// </remarks>
        private void IncludeAllParentDirectories(DirectoryInfo directory)
        {
            if (directory == null)
            {
                // A null directory means the climb went above a drive root without reaching the
                // project root.
                return;
            }

            // This is an exact, case-sensitive string comparison. The climb stops at the project
            // root, and the root itself is never added as a folder item.
            if (directory.FullName == mPhysicalProjectPath)
            {
                return;
            }

            string relativePath;
            if (!TryGetSubfolderPath(directory.FullName, out relativePath))
            {
                // Directories outside the project are never added to the configuration.
                return;
            }

            // sub-path is part of project
            if (IsProjectSubFolder(relativePath))
            {
                return;
            }

            // Recursing before including adds the ancestors top-down. For "A\B\C" with nothing
            // included, "A" is added before "A\B". The early return above stops the climb at the
            // first ancestor already in the project.
            IncludeAllParentDirectories(directory.Parent);
            IncludeProjectFolder(relativePath);
        }

        private static bool TryGetSubfolderPath(string fullName, out string relativePath)
        {
            relativePath = PathUtility.Get.GetRelativePath(mPhysicalProjectPath, fullName);

            // A relative path starting with ".." lies outside the project root, and no folder item
            // is produced for it.
            if (relativePath.StartsWith(@".."))
            {
                return false;
            }

            if (!PathUtility.Get.IsRelativePath(relativePath))
            {
                return false;
            }

            // A leading ".\" or "./" is stripped and slashes become backslashes, so ".\A/B"
            // becomes "A\B". The lookups compare whole location strings, so the stored form must
            // match what callers pass.
            relativePath = relativePath.TrimStart(@".\", StringComparison.Ordinal);
            relativePath = relativePath.TrimStart("./", StringComparison.Ordinal);

            relativePath = relativePath.Replace("/", @"\");

            return true;
        }

        /// <summary>
        /// Removes a project sub-folder from the project configuration.
        /// </summary>
        /// <param name="subpath">The relative path to the project´s path</param>
        /// <returns>true, if the action was successful</returns>
        private bool RemoveProjectFolder(string subpath)
        {
            if (mOdxStudioProject == null)
            {
                return false;
            }

            if (mOdxStudioProject.ProjectItems != null)
            {
                foreach (ODXStudioProjectItemGroup group in mOdxStudioProject.ProjectItems)
                {
                    if (group.Type != ODXStudioProjectItemGroupType.FOLDER)
                    {
                        continue;
                    }

                    // The loop iterates a copy of the items, so removing through ItemArrayList
                    // does not change the sequence being enumerated. Only the first
                    // case-insensitive match is removed.
                    foreach (ODXStudioProjectItemGroupItem item in (ODXStudioProjectItemGroupItem[])group.Item.Clone())
                    {
                        if (item.Location.Equals(subpath, StringComparison.InvariantCultureIgnoreCase))
                        {
                            group.ItemArrayList.Remove(item);

                            ProjectInfo.Instance(mOdxStudioProject).HasProjectConfigurationChanges = true;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns all files within the sub-directory of the project
        /// </summary>
        /// <param name="subPath">The sub path.</param>
        /// <returns>An enumeration of the file names including the subPath</returns>
        public IEnumerable<string> GetRecursiveSubFolderFiles(string subPath)
        {
            // This is an iterator, so nothing runs until it is enumerated, and it reads the
            // configuration as it is at that time. Items stored with or without a leading ".\"
            // both match. The backslash added to both sides keeps "Data" from matching the
            // sibling "DataSet\d.txt".
            if (mOdxStudioProject != null)
            {
                subPath = subPath.TrimStart(".\\", StringComparison.Ordinal);
                string dotSubpath = ".\\" + subPath;
                if (mOdxStudioProject.ProjectItems != null)
                {
                    foreach (ODXStudioProjectItemGroup group in mOdxStudioProject.ProjectItems)
                    {
                        if (group.Type != ODXStudioProjectItemGroupType.FILE_NON_ODX && group.Type != ODXStudioProjectItemGroupType.FILE_ODX)
                        {
                            continue;
                        }

                        foreach (ODXStudioProjectItemGroupItem item in (ODXStudioProjectItemGroupItem[])group.Item.Clone())
                        {
                            if ((item.Location + "\\").StartsWith(subPath + "\\", StringComparison.InvariantCultureIgnoreCase)
                                || (item.Location + "\\").StartsWith(dotSubpath + "\\", StringComparison.InvariantCultureIgnoreCase))
                            {
                                yield return item.Location;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns all sub-folders within the sub-directory of the project
        /// </summary>
        /// <param name="subPath">The sub path.</param>
        /// <returns>An enumeration of the folder names including the subPath</returns>
        public IEnumerable<string> GetRecursiveSubFolders(string subPath)
        {
            // This is a deferred iterator like GetRecursiveSubFolderFiles. Folder items stored
            // with or without a leading ".\" both match, the folder itself among them, but not a
            // sibling such as "DataSet".
            if (mOdxStudioProject != null)
            {
                subPath = subPath.TrimStart(".\\", StringComparison.Ordinal);
                string dotSubpath = ".\\" + subPath;
                if (mOdxStudioProject.ProjectItems != null)
                {
                    foreach (ODXStudioProjectItemGroup group in mOdxStudioProject.ProjectItems)
                    {
                        if (group.Type != ODXStudioProjectItemGroupType.FOLDER)
                        {
                            continue;
                        }

                        foreach (ODXStudioProjectItemGroupItem item in (ODXStudioProjectItemGroupItem[])group.Item.Clone())
                        {
                            if ((item.Location + "\\").StartsWith(subPath + "\\", StringComparison.InvariantCultureIgnoreCase)
                                || (item.Location + "\\").StartsWith(dotSubpath + "\\", StringComparison.InvariantCultureIgnoreCase))
                            {
                                yield return item.Location;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes a project's backup folder from the project configuration
        /// </summary>
        /// <param name="subpath">The relative path to the project's path</param>
        private bool RemoveBackupFolder(string subpath)
        {
            if (mOdxStudioProject == null)
            {
                return false;
            }

            if (mOdxStudioProject.ProjectItems != null)
            {
                foreach (ODXStudioProjectItemGroup group in mOdxStudioProject.ProjectItems)
                {
                    if (group.Type != ODXStudioProjectItemGroupType.BACKUP_FOLDER)
                    {
                        continue;
                    }

                    // The loop iterates a copy of the items, and only the first matching backup
                    // entry is removed.
                    foreach (ODXStudioProjectItemGroupItem item in (ODXStudioProjectItemGroupItem[])group.Item.Clone())
                    {
                        if (item.Location.Equals(subpath, StringComparison.InvariantCultureIgnoreCase))
                        {
                            group.ItemArrayList.Remove(item);

                            ProjectInfo.Instance(mOdxStudioProject).HasProjectConfigurationChanges = true;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Removes a project file from the project configuration.
        /// </summary>
        /// <param name="location">The relative path to the project´s path</param>
        /// <returns>
        /// true, if the action was successful, else false.
        /// </returns>
        private bool RemoveProjectFile(string location)
        {
            if (mOdxStudioProject == null)
            {
                return false;
            }

            if (mOdxStudioProject.ProjectItems != null)
            {
                foreach (ODXStudioProjectItemGroup projectGroupItem in mOdxStudioProject.ProjectItems)
                {
                    if ((projectGroupItem.Type != ODXStudioProjectItemGroupType.FILE_ODX) &&
                        (projectGroupItem.Type != ODXStudioProjectItemGroupType.FILE_NON_ODX))
                    {
                        continue;
                    }

                    // The loop iterates a copy for the same reason, and it returns right after
                    // changing the collections, so enumeration never continues over a modified
                    // list.
                    foreach (ODXStudioProjectItemGroupItem itemObject in (ODXStudioProjectItemGroupItem[])projectGroupItem.Item.Clone())
                    {
                        // found the required file
                        if (string.Equals(itemObject.Location, location, StringComparison.InvariantCultureIgnoreCase))
                        {
                            projectGroupItem.ItemArrayList.Remove(itemObject);

                            // remove the parent node if this has no more items
                            if (projectGroupItem.Item.Length == 0)
                            {
                                // An empty group is dropped, which frees its name. A later
                                // NewProjectFile with that name then creates a fresh group with
                                // the new category, type and revision.
                                mOdxStudioProject.ProjectItemsArrayList.Remove(projectGroupItem);
                            }

                            ProjectInfo.Instance(mOdxStudioProject).HasProjectConfigurationChanges = true;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private bool TryGetAbsAndRelPath(string path, out string absPath, out string relPath)
        {
            try
            {
                // IsPathRooted and Combine throw for invalid path characters, and Combine also
                // throws for null. Any such exception becomes false with both outputs null.
                if (Path.IsPathRooted(path))
                {
                    // path is abs, computes rel
                    absPath = path;
                    relPath = GetLocation(path);
                }
                else
                {
                    // path is rel, computes abs
                    relPath = path;
                    absPath = Path.Combine(mPhysicalProjectPath, relPath);
                }
                return true;
            }
            catch (Exception)
            {
                absPath = null;
                relPath = null;
                return false;
            }
        }
        #endregion
    }
}
