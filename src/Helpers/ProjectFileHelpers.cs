using System.IO;

namespace Vector.ODXStudio.Helpers
{
    /// <summary>
    /// File system helpers for project folders.
    /// </summary>
    public static class ProjectFileHelpers
    {
        /// <summary>
        /// Deletes a folder with all its content, read-only files too.
        /// </summary>
        /// <param name="directory">The folder</param>
        /// <param name="contentOnly">if set to <c>true</c> the folder itself stays, empty.</param>
        public static void DeleteDirectory(DirectoryInfo directory, bool contentOnly)
        {
            foreach (FileInfo file in directory.GetFiles())
            {
                file.Attributes = FileAttributes.Normal;
                file.Delete();
            }

            foreach (DirectoryInfo subDirectory in directory.GetDirectories())
            {
                DeleteDirectory(subDirectory, false);
            }

            if (!contentOnly)
            {
                directory.Delete();
            }
        }
    }
}
