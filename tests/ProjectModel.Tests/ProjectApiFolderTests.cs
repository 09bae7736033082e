/*
 * Checks ProjectApi on folders. It covers how Instance repoints the shared API and how each folder
 * query looks only at its own group type. It also covers mapping categories and tags to default
 * folders, and relative locations. It tests creating, including, excluding, deleting and renaming
 * folders and how the configuration follows, listing items under a folder, and how a failure is
 * logged and shown.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Vector.ODXStudio.Config;
using Vector.ODXStudio.ProjectModel;
using Vector.ODXToolset.ODX220Model;
using Xunit;

namespace ProjectModel.Tests
{
    /// <summary>
    /// ProjectApi on folders, and how it reports a failure.
    /// </summary>
    public class ProjectApiFolderTests : ProjectTest
    {
        [Fact]
        public void Instance_RepointsTheSharedApiAtTheLatestProject()
        {
            var other = new ODXStudioProject();
            AddGroup(other, ODXStudioProjectItemGroupType.DEFAULT_FOLDER, "Default Folders", "Other");

            // Instance returns the same object, now answering for the other project: its default
            // folder is Other, and BaseVariants is gone.
            Assert.Same(mApi, ProjectApi.Instance(other, mRoot, mExtendedInfo));
            Assert.True(mApi.IsDefaultFolder("Other"));
            Assert.False(mApi.IsDefaultFolder("BaseVariants"));
        }

        [Fact]
        public void FolderQueries_AskOnlyTheirOwnGroupType()
        {
            AddGroup(mProject, ODXStudioProjectItemGroupType.FOLDER, "Folder Item", "Data");
            AddGroup(mProject, ODXStudioProjectItemGroupType.MASTER_DATA_FOLDER, "Master Data", @"MD\ecu.odx");
            AddGroup(mProject, ODXStudioProjectItemGroupType.BACKUP_FOLDER, "Backup Folder Item", "Backup");

            ODXStudioProjectItemGroupItem item;
            // Folder lookups ignore case.
            Assert.True(mApi.IsProjectSubFolder("DATA"));
            Assert.True(mApi.TryGetProjectFolderItem("data", out item));
            Assert.Equal("Data", item.Location);
            Assert.True(mApi.IsMasterDataFolder("MD"));
            // A master data folder is found by the folder part of the item's location, "MD", not
            // by the full location.
            Assert.False(mApi.IsMasterDataFolder(@"MD\ecu.odx"));
            Assert.True(mApi.IsBackupFolder("Backup"));
            Assert.True(mApi.IsDefaultFolder("BaseVariants"));

            // Each query looks at its own group type: a backup folder is not a subfolder, and a
            // default folder is not a folder item.
            Assert.False(mApi.IsProjectSubFolder("Backup"));
            Assert.False(mApi.TryGetProjectFolderItem("BaseVariants", out item));
            Assert.False(mApi.IsBackupFolder("Data"));
            Assert.False(mApi.IsDefaultFolder(null));
        }

        [Fact]
        public void GetDefaultSubDir_MapsCategoriesAndTagsToTheirDefaultFolder()
        {
            // Adds a default folder of category OTHERS, which the diagram layer container tag maps
            // to.
            AddGroup(mProject, ODXStudioProjectItemGroupType.DEFAULT_FOLDER, "Shared", "SharedData").Item[0].FolderCategory =
                ODXStudioProjectItemGroupItemFolderCategory.OTHERS;

            Assert.Equal("BaseVariants", mApi.GetDefaultSubDir(ODXStudioProjectItemGroupItemFolderCategory.BASE_VARIANT));
            Assert.Equal("BaseVariants", mApi.GetDefaultSubDir(VOdxTagEnum.ODX_BASEVARIANT));
            Assert.Equal("SharedData", mApi.GetDefaultSubDir(VOdxTagEnum.ODX_DIAGLAYERCONTAINER));
            // No default folder exists for the FLASH category, so the tag maps to the empty
            // string.
            Assert.Equal(string.Empty, mApi.GetDefaultSubDir(VOdxTagEnum.ODX_FLASH));
        }

        [Fact]
        public void GetLocation_GivesThePathRelativeToTheProject()
        {
            Assert.Equal(@"Data\a.odx", mApi.GetLocation(Abs(@"Data\a.odx")));
            // The project folder itself gives the empty string, and a path outside it comes back
            // unchanged.
            Assert.Equal(string.Empty, mApi.GetLocation(mRoot));
            Assert.Equal(@"C:\Elsewhere\a.odx", mApi.GetLocation(@"C:\Elsewhere\a.odx"));
        }

        [Fact]
        public void CreateFolders_CreateOnDiskAndKeepTheConfigurationInStep()
        {
            Assert.True(mApi.CreateProjectFolder(@"A\B"));
            Assert.True(Directory.Exists(Abs(@"A\B")));
            // Creating A\B also includes A in the configuration, parent first.
            Assert.Equal(new[] { "A", @"A\B" }, Folders());

            // For an existing folder this keeps it on disk but takes A\B out of the configuration.
            Assert.True(mApi.CreateNonProjectFolder(@"A\B"));
            Assert.True(Directory.Exists(Abs(@"A\B")));
            Assert.Equal(new[] { "A" }, Folders());

            Assert.True(mApi.CreateBackupFolder("Backup"));
            Assert.True(Directory.Exists(Abs("Backup")));
            Assert.True(mApi.IsBackupFolder("Backup"));
            // A backup folder that already exists cannot be created a second time.
            Assert.False(mApi.CreateBackupFolder("Backup"));
        }

        [Fact]
        public void IncludeAndExcludeFolders_ChangeOnlyTheConfiguration()
        {
            char separator = Path.DirectorySeparatorChar;
            Assert.True(mApi.IncludeProjectFolder("Data"));
            Assert.False(mApi.IncludeProjectFolder("DATA"));
            // Both separators split the path, the trailing one is dropped and Data is not added
            // twice; the stored path uses the platform's separator.
            mApi.IncludeProjectFolders(@"Data\Sub/");
            Assert.Equal(new[] { "Data", "Data" + separator + "Sub" }, Folders());

            Assert.True(mApi.ExcludeProjectFolder("Data"));
            Assert.False(mApi.ExcludeProjectFolder("Data"));
            // Include and exclude never touch the disk, so Data was never created.
            Assert.False(Directory.Exists(Abs("Data")));
        }

        [Fact]
        public void DeleteFolders_RemoveThemFromDiskAndConfiguration()
        {
            Directory.CreateDirectory(Abs("Loose"));
            Directory.CreateDirectory(Abs("Relative"));
            mApi.CreateProjectFolder("Data");
            mApi.CreateBackupFolder("Backup");
            File.WriteAllText(Abs(@"Backup\old.odx"), "old");
            File.SetAttributes(Abs(@"Backup\old.odx"), FileAttributes.ReadOnly);

            // The folder is given as an absolute path here and as a relative one in the next call.
            Assert.True(mApi.DeleteFolder(Abs("Loose"), true));
            Assert.True(mApi.DeleteFolder("Relative", false));
            Assert.True(mApi.DeleteProjectFolder("Data"));
            // The backup folder is deleted even though it holds a read-only file.
            Assert.True(mApi.DeleteBackupFolder("Backup"));

            Assert.Empty(Directory.GetDirectories(mRoot));
            Assert.False(mApi.IsProjectSubFolder("Data"));
            Assert.False(mApi.IsBackupFolder("Backup"));
        }

        [Fact]
        public void RenameFolders_RewriteNestedItemsButNotSiblings()
        {
            string separator = Path.DirectorySeparatorChar.ToString();
            mApi.CreateProjectFolder("A");
            mApi.CreateProjectFolder("AB");
            mApi.IncludeProjectFolder("A" + separator + "X");
            mApi.IncludeProjectFile("Engine", "BaseVariants", true, "A" + separator + "a.odx", "1");
            Directory.CreateDirectory(Abs("Loose"));

            Assert.True(mApi.RenameProjectFolder("A", "B"));
            Assert.True(mApi.RenameNonProjectFolder("Loose", "Moved"));

            // A\X and the file under A are rewritten to B; the sibling AB, which only shares the
            // prefix, stays as it is.
            Assert.Equal(new[] { "AB", "B" + separator + "X", "B" }, Folders());
            Assert.True(Directory.Exists(Abs("B")));
            Assert.False(Directory.Exists(Abs("A")));
            Assert.True(Directory.Exists(Abs("Moved")));
            Assert.True(mApi.IsProjectFile("B" + separator + "a.odx"));
        }

        [Fact]
        public void GetRecursiveSubFolders_ListFilesAndFoldersUnderASubFolder()
        {
            mApi.IncludeProjectFile("Engine", "BaseVariants", true, @"Data\Sub\a.odx", "1");
            mApi.IncludeProjectFile(@".\Data\b.txt", "Others", false, @".\Data\b.txt", "1");
            mApi.IncludeProjectFile(@".\Other\c.txt", "Others", false, @"Other\c.txt", "1");
            mApi.IncludeProjectFile(@".\DataSet\d.txt", "Others", false, @"DataSet\d.txt", "1");

            // The prefix ".\Data" matches locations with and without ".\" but not DataSet.
            // Locations are returned as stored, in the order they were included.
            Assert.Equal(new[] { @"Data\Sub\a.odx", @".\Data\b.txt" }, mApi.GetRecursiveSubFolderFiles(@".\Data"));
            // Data and Data\Sub were included as parent folders of the first file.
            Assert.Equal(new[] { "Data", @"Data\Sub" }, mApi.GetRecursiveSubFolders("Data"));
        }

        [Fact]
        public void AFailure_IsLoggedAndShownWithTheLocalizedText()
        {
            mApi.CreateProjectFolder("Data");
            File.WriteAllText(Abs(@"Data\a.txt"), "content");
            var log = new StringWriter();
            var listener = new TextWriterTraceListener(log);
            var shown = new List<string>();
            Trace.Listeners.Add(listener);
            try
            {
                // With a file inside, deleting the folder fails: the call returns false and shows
                // one message, acknowledged with OK.
                Assert.False(Answer(DialogResult.OK, shown, () => mApi.DeleteProjectFolder("Data")));
            }
            finally
            {
                // Removing the listener in finally keeps other tests' trace output out of this
                // log.
                Trace.Listeners.Remove(listener);
            }

            // Each line is written as level, source in brackets, then message, as
            // Logging.LogMessage formats it.
            Assert.StartsWith("FATAL [Dir deletion] Error during directory deletion.", log.ToString());
            Assert.Equal(new[] { "The folder could not be deleted." }, shown);
            // The failed deletion leaves the folder's content in place.
            Assert.True(File.Exists(Abs(@"Data\a.txt")));
        }
    }
}
