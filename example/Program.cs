/*
 * Walks a project through the calls an editor makes. It builds a configuration with one default
 * folder, BaseVariants, and points the shared ProjectApi at it and at a project folder. It then
 * creates that folder, writes an ODX file into it, includes the file, renames it, updates its
 * revision and selects it through ProjectInfo. Last, it prints every group and item.
 * XmlExtendedOdxFileInfo gives the API each file's category short name, ID and latest revision,
 * read with System.Xml.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Vector.ODXStudio.Config;
using Vector.ODXStudio.ProjectModel;
using Vector.ODXToolset.ODX220Model;

namespace Example
{
    /// <summary>
    /// The caller's part of the extended file information: read from the ODX file with System.Xml.
    /// </summary>
    public class XmlExtendedOdxFileInfo : IExtendedOdxFileInfo
    {
        public string CategoryShortname { get; set; }

        public string Id { get; set; }

        public string LatestRevision { get; set; }

        public bool TryGetExtendedOdxFileInfo(OdxFileInfo odxFileInfo)
        {
            var document = new XmlDocument();
            // Load reads the whole file, and a file that is not well-formed XML throws here
            // instead of returning false.
            document.Load(odxFileInfo.File);
            // The category is the element under ODX, e.g. DIAG-LAYER-CONTAINER.
            XmlElement category = document.DocumentElement.ChildNodes.OfType<XmlElement>().FirstOrDefault();
            // The indexer takes the first child element named SHORT-NAME, so a category without
            // one leaves CategoryShortname null.
            CategoryShortname = category?["SHORT-NAME"]?.InnerText;
            Id = category?.GetAttribute("ID");
            // REVISION-LABEL is searched in the whole document and the last one in document order
            // wins; for OdxText that is "1.0".
            LatestRevision = document.GetElementsByTagName("REVISION-LABEL").OfType<XmlElement>().LastOrDefault()?.InnerText;
            // Any one of the three values is enough: a file with only an ID still returns true.
            return !String.IsNullOrEmpty(CategoryShortname) || !String.IsNullOrEmpty(Id) || !String.IsNullOrEmpty(LatestRevision);
        }
    }

    /// <summary>
    /// Calls the project model as an editor would: a project with a base variant folder, one ODX
    /// file included, renamed and revised, then selected.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// A minimal ODX 2.2.0 file whose one DIAG-LAYER-CONTAINER has ID DLC_Engine, short name
        /// Engine and one revision, 1.0.
        /// </summary>
        private const string OdxText =
            "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" +
            "<ODX MODEL-VERSION=\"2.2.0\">\n" +
            "  <DIAG-LAYER-CONTAINER ID=\"DLC_Engine\">\n" +
            "    <SHORT-NAME>Engine</SHORT-NAME>\n" +
            "    <ADMIN-DATA><DOC-REVISIONS><DOC-REVISION><REVISION-LABEL>1.0</REVISION-LABEL></DOC-REVISION></DOC-REVISIONS></ADMIN-DATA>\n" +
            "  </DIAG-LAYER-CONTAINER>\n" +
            "</ODX>\n";

        public static void Main(string[] args)
        {
            // Without an argument each run gets a fresh, empty folder under the temp path, named
            // by a new GUID.
            string folder = args.Length > 0 ? Path.GetFullPath(args[0]) : Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);

            var project = new ODXStudioProject();
            // GetDefaultSubDir looks up folders by category in this default folder group, so
            // BASE_VARIANT resolves to BaseVariants.
            var defaultFolders = new ODXStudioProjectItemGroup { Type = ODXStudioProjectItemGroupType.DEFAULT_FOLDER, Name = "Default Folders", Category = "Folder" };
            defaultFolders.ItemArrayList.Add(new ODXStudioProjectItemGroupItem { Location = "BaseVariants", FolderCategory = ODXStudioProjectItemGroupItemFolderCategory.BASE_VARIANT });
            project.ProjectItemsArrayList.Add(defaultFolders);

            // Instance hands back the shared API, now bound to this project, folder and extended
            // info reader.
            ProjectApi api = ProjectApi.Instance(project, folder, new XmlExtendedOdxFileInfo());
            Console.WriteLine("Project folder: " + folder);

            string subDir = api.GetDefaultSubDir(VOdxTagEnum.ODX_BASEVARIANT);
            Console.WriteLine("GetDefaultSubDir(ODX_BASEVARIANT): " + subDir);
            Console.WriteLine("CreateProjectFolder: " + api.CreateProjectFolder(subDir));

            // Locations are Windows paths relative to the project folder.
            string location = subDir + @"\engine.odx";
            // The file must exist on disk before the rename further down can move it.
            File.WriteAllText(folder + @"\" + location, OdxText);
            // The group is named by the location with a leading ".\"; true marks an ODX file
            // (group type FILE_ODX), and "1.0" is the starting revision.
            Console.WriteLine("IncludeProjectFile: " + api.IncludeProjectFile(@".\" + location, "BaseVariants", true, location, "1.0"));

            string newLocation = subDir + @"\engine_base.odx";
            // Rename takes absolute paths and moves the file; for an ODX file the group can be
            // renamed after the category short name from the extended info.
            Console.WriteLine("RenameProjectFile: " + api.RenameProjectFile(folder + @"\" + location, folder + @"\" + newLocation));
            // UpdateRevision takes the location relative to the project, sets both the item's and
            // the group's revision and raises FILE_REVISION_CHANGED.
            Console.WriteLine("UpdateRevision: " + api.UpdateRevision(newLocation, "1.1"));

            ProjectInfo info = ProjectInfo.Instance(project);
            info.SelectedFile = folder + @"\" + newLocation;
            Console.WriteLine("SelectedFileCategory: " + info.SelectedFileCategory);

            foreach (ODXStudioProjectItemGroup group in project.ProjectItems)
            {
                // CurrentRevision is never set for the default folder group, so its revision
                // prints empty.
                Console.WriteLine("{0} '{1}' ({2}, revision {3})", group.Type, group.Name, group.Category, group.CurrentRevision);
                foreach (ODXStudioProjectItemGroupItem item in group.Item)
                {
                    Console.WriteLine("  {0} {1}", item.Location, item.Revision);
                }
            }
        }
    }
}
