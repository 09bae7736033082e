using System.Collections.Generic;

namespace Vector.ODXStudio.Config
{
    /// <summary>
    /// The project configuration: the groups of folders and files that make up a project.
    /// </summary>
    public class ODXStudioProject
    {
        /// <summary>
        /// The list behind ProjectItems; an Add or Remove here shows in the next read of ProjectItems.
        /// </summary>
        public List<ODXStudioProjectItemGroup> ProjectItemsArrayList { get; } = new List<ODXStudioProjectItemGroup>();

        /// <summary>
        /// The project's item groups, read from ProjectItemsArrayList.
        /// </summary>
        public ODXStudioProjectItemGroup[] ProjectItems
        {
            get { return ProjectItemsArrayList.ToArray(); }
        }
    }
}
