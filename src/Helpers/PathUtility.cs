using System;
using System.IO;
using System.Linq;

namespace Vector.ODXStudio.Helpers
{
    /// <summary>
    /// Joins and compares project paths.
    /// </summary>
    public class PathUtility
    {
        #region Member

        private static readonly PathUtility mInstance = new PathUtility();

        private static readonly char[] mSeparators = { '\\', '/' };

        #endregion

        #region Instance

        /// <summary>
        /// The shared instance
        /// </summary>
        public static PathUtility Get
        {
            get { return mInstance; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Joins a path and a path relative to it.
        /// </summary>
        public string Combine(string path1, string path2)
        {
            return Path.Combine(path1, path2);
        }

        /// <summary>
        /// Gets the path of fullPath relative to basePath, e.g. "A\B" or "..\C", with the
        /// platform's separator; "." for basePath itself, and fullPath unchanged when the two
        /// share no root.
        /// </summary>
        public string GetRelativePath(string basePath, string fullPath)
        {
            string[] baseParts = Path.GetFullPath(basePath).Split(mSeparators, StringSplitOptions.RemoveEmptyEntries);
            string[] fullParts = Path.GetFullPath(fullPath).Split(mSeparators, StringSplitOptions.RemoveEmptyEntries);

            // Windows paths ignore case, so the common part does too.
            int common = 0;
            while (common < baseParts.Length && common < fullParts.Length &&
                   String.Equals(baseParts[common], fullParts[common], StringComparison.OrdinalIgnoreCase))
            {
                common++;
            }

            if (common == 0)
            {
                return fullPath;
            }

            string relativePath = String.Join(Path.DirectorySeparatorChar.ToString(),
                Enumerable.Repeat("..", baseParts.Length - common).Concat(fullParts.Skip(common)));
            return relativePath.Length == 0 ? "." : relativePath;
        }

        /// <summary>
        /// Proves whether the path is relative, i.e. not rooted.
        /// </summary>
        public bool IsRelativePath(string path)
        {
            return !Path.IsPathRooted(path);
        }

        #endregion
    }
}
