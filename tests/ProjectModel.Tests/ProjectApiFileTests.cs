/*
 * Checks ProjectApi on project files. It covers lookups by location and by group name, revision
 * updates and the event they raise, and including and excluding files with their parent folders.
 * It also covers the question asked before deleting a read-only file, and how a rename regroups a
 * file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Vector.ODXStudio.Config;
using Vector.ODXStudio.Helpers;
using Xunit;

namespace ProjectModel.Tests
{
    /// <summary>
    /// ProjectApi on files and their groups.
    /// </summary>
    public class ProjectApiFileTests : ProjectTest
    {
        [Fact]
        public void FileQueries_FindFilesAndGroups()
        {
            // One ODX file grouped as Engine, and one non-ODX file whose group name is its
            // location with a leading ".\".
            mApi.IncludeProjectFile("Engine", "BaseVariants", true, @"BaseVariants\engine.odx", "1.0");
            mApi.IncludeProjectFile(@".\notes.txt", "Others", false, "notes.txt", "2");

            // Location lookups ignore case, while a folder's location is not a project file.
            Assert.True(mApi.IsProjectFile(@"baseVariants\ENGINE.odx"));
            Assert.False(mApi.IsProjectFile("BaseVariants"));
            Assert.True(mApi.HasProjectFileItem("Engine"));
            // True for the ODX group's name, but false for the non-ODX group's name.
            Assert.False(mApi.HasProjectFileItem(@".\notes.txt"));
            Assert.Equal("Engine", mApi.GetProjectItemGroupByLocation(@"BaseVariants\engine.odx").Name);
            Assert.Equal("Others", mApi.GetProjectItemGroupByName(@".\notes.txt").Category);
            // Group names are matched with case, so "engine" finds nothing.
            Assert.Null(mApi.GetProjectItemGroupByName("engine"));
            Assert.Equal("2", mApi.GetProjectItemGroupItem("NOTES.TXT").Revision);
            Assert.Equal(ODXStudioProjectItemGroupItemFolderCategory.BASE_VARIANT, mApi.GetDefaultProjectItemGroupItem("basevariants").FolderCategory);
            // Only a default folder's own location matches, not a file inside it.
            Assert.Null(mApi.GetDefaultProjectItemGroupItem(@"BaseVariants\engine.odx"));
        }

        [Fact]
        public void UpdateRevision_SetsItemAndGroupRevisionAndRaisesTheAbsolutePath()
        {
            mApi.IncludeProjectFile("Engine", "BaseVariants", true, "engine.odx", "1.0");
            // Events from the include are dropped, so only the revision update's events remain.
            mEvents.Clear();

            Assert.True(mApi.UpdateRevision("ENGINE.odx", "1.1"));
            Assert.False(mApi.UpdateRevision("other.odx", "2"));

            Assert.Equal("1.1", mApi.GetProjectItemGroupItem("engine.odx").Revision);
            Assert.Equal("1.1", mApi.GetProjectItemGroupByName("Engine").CurrentRevision);
            // The event carries the full absolute path, not the location that was passed in.
            Assert.Equal(new[] { Path.GetFullPath(Path.Combine(mRoot, "engine.odx")) },
                mEvents.Where(e => e.Item1 == GlobalEventHook.EventType.FILE_REVISION_CHANGED).Select(e => e.Item2));
        }

        [Fact]
        public void IncludeAndExcludeFiles_IncludeMissingParentFoldersTopDown()
        {
            // Including the file also includes the missing folders A and A\B, parents first. A
            // second include differing only in case is rejected.
            Assert.True(mApi.IncludeProjectFile("Engine", "BaseVariants", true, @"A\B\engine.odx", "1.0"));
            Assert.False(mApi.IncludeProjectFile("Engine", "BaseVariants", true, @"a\b\ENGINE.odx", "1.0"));
            Assert.Equal(new[] { "A", @"A\B" }, Folders());
            Assert.Equal(ODXStudioProjectItemGroupType.FILE_ODX, mApi.GetProjectItemGroupByName("Engine").Type);

            Assert.True(mApi.ExcludeProjectFile(@"A\B\engine.odx"));
            Assert.False(mApi.IsProjectFile(@"A\B\engine.odx"));
            // A second exclude finds nothing and returns false.
            Assert.False(mApi.ExcludeProjectFile(@"A\B\engine.odx"));
        }

        [Fact]
        public void ExcludeProjectFile_DropsAGroupOnlyWithItsLastItem()
        {
            mApi.IncludeProjectFile("Engine", "BaseVariants", true, "a.odx", "1");
            mApi.IncludeProjectFile("Engine", "BaseVariants", true, "b.odx", "1");

            mApi.ExcludeProjectFile("a.odx");
            // The group stays while it still holds b.odx and goes with its last item.
            Assert.NotNull(mApi.GetProjectItemGroupByName("Engine"));
            mApi.ExcludeProjectFile("b.odx");
            Assert.Null(mApi.GetProjectItemGroupByName("Engine"));
        }

        [Theory]
        [InlineData(DialogResult.Yes, true)]
        [InlineData(DialogResult.No, false)]
        public void DeleteProjectFile_AsksFirstForAReadOnlyFile(DialogResult answer, bool deleted)
        {
            WriteFile("notes.txt", "notes");
            mApi.IncludeProjectFile(@".\notes.txt", "Others", false, "notes.txt", "1");
            // Marks the file read-only, so the delete asks before going on.
            File.SetAttributes(Abs("notes.txt"), FileAttributes.ReadOnly);
            var shown = new List<string>();

            Assert.Equal(deleted, Answer(answer, shown, () => mApi.DeleteProjectFile("notes.txt")));

            // The same question is shown whatever the answer; only Yes removes the file from disk
            // and from the project.
            Assert.Equal(new[] { "The file 'notes.txt' is read-only. Do you want to delete it anyway?" }, shown);
            Assert.Equal(!deleted, File.Exists(Abs("notes.txt")));
            Assert.Equal(!deleted, mApi.IsProjectFile("notes.txt"));
        }

        [Fact]
        public void RenameFiles_RegroupAnOdxFileUnderItsShortNameAndAnyOtherUnderItsLocation()
        {
            WriteFile(@"BaseVariants\engine.odx", OdxText("DIAG-LAYER-CONTAINER", "Engine"));
            WriteFile("notes.txt", "notes");
            WriteFile("loose.txt", "loose");
            mApi.IncludeProjectFile(@".\BaseVariants\engine.odx", "BaseVariants", true, @"BaseVariants\engine.odx", "1.0");
            mApi.IncludeProjectFile(@".\notes.txt", "Others", false, "notes.txt", "2");
            // With a short name from the extended info, a renamed ODX file is regrouped under
            // "Engine".
            mExtendedInfo.CategoryShortname = "Engine";

            Assert.True(mApi.RenameProjectFile(Abs(@"BaseVariants\engine.odx"), Abs(@"BaseVariants\engine_base.odx")));
            Assert.True(mApi.RenameProjectFile(Abs("notes.txt"), Abs("readme.txt")));
            Assert.True(mApi.RenameNonProjectFile(Abs("loose.txt"), Abs("moved.txt")));

            ODXStudioProjectItemGroup odxGroup = mApi.GetProjectItemGroupByLocation(@"BaseVariants\engine_base.odx");
            Assert.Equal("Engine", odxGroup.Name);
            Assert.Equal("BaseVariants", odxGroup.Category);
            // Regrouping keeps the group's category and the item's revision.
            Assert.Equal("1.0", odxGroup.Item.Single().Revision);
            // A non-ODX file is regrouped under its new location with a leading ".\".
            Assert.Equal(@".\readme.txt", mApi.GetProjectItemGroupByLocation("readme.txt").Name);
            Assert.Null(mApi.GetProjectItemGroupByName(@".\BaseVariants\engine.odx"));
            Assert.Null(mApi.GetProjectItemGroupByName(@".\notes.txt"));
            Assert.True(File.Exists(Abs("moved.txt")));
            // RenameNonProjectFile only moves the file; it does not include it.
            Assert.False(mApi.IsProjectFile("moved.txt"));
        }

        [Fact]
        public void RenameProjectFile_GroupsAnOdxFileWithoutShortNameUnderItsLocation()
        {
            WriteFile("engine.odx", OdxText("DIAG-LAYER-CONTAINER", "Engine"));
            // The extended info gives no short name here, so the rename groups the file by
            // location.
            mApi.IncludeProjectFile("Engine", "BaseVariants", true, "engine.odx", "1.0");

            Assert.True(mApi.RenameProjectFile(Abs("engine.odx"), Abs("engine2.odx")));

            Assert.Equal(@".\engine2.odx", mApi.GetProjectItemGroupByLocation("engine2.odx").Name);
        }
    }
}
