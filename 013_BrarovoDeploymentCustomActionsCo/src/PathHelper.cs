/*
 * Trims or adds a trailing directory separator, treating both the primary and the alternate
 * separator characters as separators.
 */
using System;
using System.IO;
using System.Linq;

namespace Brarovo.Deployment.CustomActions.Common
{
    static class PathHelper
    {
        private static readonly char[] PathSeparators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };

        public static string TrimTrailingPathSeparator(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            return path.TrimEnd(PathSeparators);
        }

        public static string EnsureTrailingPathSeparator(string path)
        {
            if (path == null) throw new ArgumentNullException("path");

            // Empty strings and paths that already end in either separator come back unchanged, so
            // a separator is never doubled.
            if (path.Length <= 0 || PathSeparators.Contains(path.Last()))
                return path;

            return path + Path.DirectorySeparatorChar;
        }
    }
}
