using System.Collections.Generic;

namespace Vector.ODXStudio.Config
{
    /// <summary>
    /// The kinds of item groups in a project configuration.
    /// </summary>
    public enum ODXStudioProjectItemGroupType
    {
        FOLDER,
        MASTER_DATA_FOLDER,
        BACKUP_FOLDER,
        DEFAULT_FOLDER,
        FILE_ODX,
        FILE_NON_ODX
    }

    /// <summary>
    /// A named group of project items of one type, e.g. the ODX files sharing a category short name.
    /// </summary>
    public class ODXStudioProjectItemGroup
    {
        /// <summary>
        /// The kind of the group
        /// </summary>
        public ODXStudioProjectItemGroupType Type { get; set; }

        /// <summary>
        /// The group name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The category, e.g. BaseVariants
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// The revision the group is currently at
        /// </summary>
        public string CurrentRevision { get; set; }

        /// <summary>
        /// The list behind Item; an Add or Remove here shows in the next read of Item.
        /// </summary>
        public List<ODXStudioProjectItemGroupItem> ItemArrayList { get; } = new List<ODXStudioProjectItemGroupItem>();

        /// <summary>
        /// The group's items, read from ItemArrayList as a new array, so a loop over it may change the list.
        /// </summary>
        public ODXStudioProjectItemGroupItem[] Item
        {
            get { return ItemArrayList.ToArray(); }
        }
    }
}
