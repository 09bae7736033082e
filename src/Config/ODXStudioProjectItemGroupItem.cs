namespace Vector.ODXStudio.Config
{
    /// <summary>
    /// The categories of a project's default folders.
    /// </summary>
    public enum ODXStudioProjectItemGroupItemFolderCategory
    {
        BASE_VARIANT,
        ECU_VARIANT,
        OTHERS,
        PROTOCOL,
        MEMORY,
        VEHICLE_INFORMATION,
        FLASH
    }

    /// <summary>
    /// A folder or file of the project.
    /// </summary>
    public class ODXStudioProjectItemGroupItem
    {
        /// <summary>
        /// The relative path to the project's path
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// The file revision
        /// </summary>
        public string Revision { get; set; }

        /// <summary>
        /// The category of a default folder
        /// </summary>
        public ODXStudioProjectItemGroupItemFolderCategory FolderCategory { get; set; }

        /// <summary>
        /// The stored file information, or null
        /// </summary>
        public ODXStudioProjectItemGroupItemFileInfo FileInfo { get; set; }
    }

    /// <summary>
    /// The stored checksum and timestamp of a project file.
    /// </summary>
    public class ODXStudioProjectItemGroupItemFileInfo
    {
        /// <summary>
        /// The file CRC checksum
        /// </summary>
        public string CRC { get; set; }

        /// <summary>
        /// The timestamp of the file
        /// </summary>
        public string Timestamp { get; set; }
    }
}
