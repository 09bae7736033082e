// Stand-in for the string helpers of an outside common library that can't be had here: only the
// member that the project calls.
using System;

namespace Vector.Common.Common
{
    /// <summary>
    /// String extensions
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Takes the prefix off the start of the text once, if the text starts with it.
        /// </summary>
        public static string TrimStart(this string text, string prefix, StringComparison comparison)
        {
            return text.StartsWith(prefix, comparison) ? text.Substring(prefix.Length) : text;
        }
    }
}
