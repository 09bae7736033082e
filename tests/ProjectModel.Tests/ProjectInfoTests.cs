/*
 * Tests ProjectInfo against the temporary project that ProjectTest builds for each test.
 * ProjectInfo.Instance hands back the same object for that project, so the mInfo reset in the base
 * constructor carries every setting made here. Each test sets files on disk or properties on mInfo
 * and checks what is derived from them: project paths and state, raised events, the selected
 * file's category, the current file, file-name lists, and the ProjectFileInfo built for a file
 * included through mApi.
 */
using System.IO;
using System.Linq;
using Vector.ODXStudio.Config;
using Vector.ODXStudio.Helpers;
using Vector.ODXStudio.ProjectModel;
using Vector.ODXToolset.ODX220Model;
using Xunit;

namespace ProjectModel.Tests
{
    /// <summary>
    /// ProjectInfo and the ProjectFileInfo it builds.
    /// </summary>
    public class ProjectInfoTests : ProjectTest
    {
        /// <summary>
        /// Writes an empty demo.xproject so the physical project file really exists; the path
        /// properties and IsProjectLoaded follow the file on disk, as the first test shows.
        /// </summary>
        private string LoadProjectFile()
        {
            string projectFile = Path.Combine(mRoot, "demo.xproject");
            File.WriteAllText(projectFile, string.Empty);
            mInfo.PhysicalProjectPathFileNameExt = projectFile;
            return projectFile;
        }

        [Fact]
        public void PathsAndState_FollowTheProjectFilesOnDiskUntilReset()
        {
            string projectFile = LoadProjectFile();
            string pdxFile = Path.Combine(mRoot, "demo.pdx");
            File.WriteAllText(pdxFile, string.Empty);
            mInfo.LogicalProjectPathFileNameExt = pdxFile;
            mInfo.SaveCount = 3;

            // Instance must return the object the base class already holds, otherwise these
            // assertions would check a different ProjectInfo.
            Assert.Same(mInfo, ProjectInfo.Instance(mProject));
            Assert.Equal(mRoot, mInfo.PhysicalProjectPath);
            Assert.Equal("demo", mInfo.PhysicalProjectFileName);
            Assert.Equal("demo.xproject", mInfo.PhysicalProjectFileNameExt);
            Assert.Equal(mRoot, mInfo.LogicalProjectPath);
            Assert.Equal("demo", mInfo.LogicalProjectFileName);
            Assert.Equal("demo.pdx", mInfo.LogicalProjectFileNameExt);
            Assert.True(mInfo.IsProjectLoaded);
            Assert.True(mInfo.IsPdxProject);

            // Only the file is deleted and no property is set, yet IsProjectLoaded turns false and
            // PhysicalProjectPath turns empty.
            File.Delete(projectFile);
            Assert.False(mInfo.IsProjectLoaded);
            Assert.Equal(string.Empty, mInfo.PhysicalProjectPath);

            // Reset is expected to clear the pdx state and set SaveCount from 3 back to 0.
            mInfo.Reset();
            Assert.False(mInfo.IsPdxProject);
            Assert.Equal(0, mInfo.SaveCount);
        }

        [Fact]
        public void HasProjectConfigurationChanges_RaisesProjectModelInfoChangedOnlyOnAChange()
        {
            // The second true repeats the value and is not a change, so only the first true and
            // the false count: two ProjectModelInfoChanged events in mEvents.
            mInfo.HasProjectConfigurationChanges = true;
            mInfo.HasProjectConfigurationChanges = true;
            mInfo.HasProjectConfigurationChanges = false;

            Assert.Equal(2, mEvents.Count(e => e.Item1 == GlobalEventHook.EventType.ProjectModelInfoChanged));
        }

        [Fact]
        public void SelectedFile_SetsTheCategoryOfAnOdxFileOnly()
        {
            // An ODX file with ECU-CONFIG as its element is expected to give category EcuConfig;
            // selecting a non-ODX file afterwards falls back to None.
            WriteFile("abs.odx", OdxText("ECU-CONFIG", "ABS_VARCODE"));
            WriteFile("notes.txt", "notes");

            mInfo.SelectedFile = Abs("abs.odx");
            Assert.Equal(OdxFileInfo.OdxCategory.EcuConfig, mInfo.SelectedFileCategory);
            mInfo.SelectedFile = Abs("notes.txt");
            Assert.Equal(OdxFileInfo.OdxCategory.None, mInfo.SelectedFileCategory);
        }

        [Fact]
        public void CurrentFile_ComesFromTheCurrentCategoryBeforeTheSelectedFile()
        {
            // With no current category, the current file comes from SelectedFile, which need not
            // exist on disk: its name and folder are given, while the file path and ECU short name
            // stay empty.
            LoadProjectFile();
            mInfo.SelectedFile = Path.Combine(mRoot, "engine.odx");
            Assert.Equal("engine.odx", mInfo.GetCurrentFile());
            Assert.Equal(mRoot, mInfo.GetCurrentFileAbsolutePath());
            Assert.Equal(string.Empty, mInfo.GetCurrentFilePath());
            Assert.Equal(string.Empty, mInfo.GetCurrentFileFirstReferencedEcuShortname());

            var root = new VOdxElement("ODX");
            var container = new VOdxCategory("Engine", root) { OdxFileInfo = new VOdxFileInfo { FileName = Path.Combine(mRoot, "Engine", "engine.odx") } };
            // A set CurrentCategory wins over SelectedFile, so name and folder now come from its
            // OdxFileInfo, and the ECU short name "ABS" is expected from "ABS_VARCODE".
            mInfo.CurrentCategory = new VEcuConfig("ABS_VARCODE", root) { OdxFileInfo = new VOdxFileInfo { FileName = Path.Combine(mRoot, "Coding", "abs.odx") } };
            Assert.Equal("abs.odx", mInfo.GetCurrentFile());
            Assert.Equal(Path.Combine(mRoot, "Coding"), mInfo.GetCurrentFileAbsolutePath());
            // Passing a category gives that category's folder instead of the current one.
            Assert.Equal(Path.Combine(mRoot, "Engine"), mInfo.GetCurrentFileAbsolutePath(container));
            Assert.Equal("ABS", mInfo.GetCurrentFileFirstReferencedEcuShortname());
        }

        [Fact]
        public void FileInfoLists_GiveTheFileNames()
        {
            mInfo.OdxFileInfos.Add(new OdxFileInfo(Abs("a.odx")));
            mInfo.MasterDataFileInfos.Add(new OdxFileInfo(Abs("md.odx")));

            Assert.Equal(new[] { Abs("a.odx") }, mInfo.OdxFileInfosAsStringList());
            Assert.Equal(new[] { Abs("md.odx") }, mInfo.MasterDataFileInfosAsStringList());
        }

        [Fact]
        public void GetProjectFileInfo_TellsAFileItsProjectInformation()
        {
            LoadProjectFile();
            WriteFile("engine.odx", OdxText("DIAG-LAYER-CONTAINER", "Engine"));
            // old.odx is included at revision 0.9 without being written, to check
            // HasCurrentRevision false below.
            mApi.IncludeProjectFile("Engine", "BaseVariants", true, "engine.odx", "1.0");
            mApi.IncludeProjectFile("Engine", "BaseVariants", true, "old.odx", "0.9");
            // The CRC and timestamp set on the item are expected back unchanged in
            // ProjectFileInfo.
            mApi.GetProjectItemGroupItem("engine.odx").FileInfo = new ODXStudioProjectItemGroupItemFileInfo { CRC = "1A2B", Timestamp = "2026-12-01" };

            ProjectFileInfo info = mInfo.GetProjectFileInfo(Path.Combine(mRoot, "engine.odx"));
            Assert.True(info.IsProjectFile);
            Assert.Equal("Engine", info.ItemGroup);
            Assert.Equal("BaseVariants", info.Category);
            Assert.Equal("1.0", info.Revision);
            Assert.Equal("1A2B", info.Crc);
            Assert.Equal("2026-12-01", info.Timestamp);
            Assert.True(info.HasCurrentRevision);
            Assert.Equal("ODX File", info.Type);
            Assert.True(info.OdxFileInfo.IsOdxFile);

            Assert.False(mInfo.GetProjectFileInfo(Path.Combine(mRoot, "old.odx")).HasCurrentRevision);
            // A path never included in the project is not a project file.
            Assert.False(mInfo.GetProjectFileInfo(Path.Combine(mRoot, "other.odx")).IsProjectFile);
        }
    }
}
