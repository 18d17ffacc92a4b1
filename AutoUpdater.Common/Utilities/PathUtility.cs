/*
 * Builds paths under a root folder for the program files, the data files and each one's version
 * file, and turns a path back into one relative to a base folder.
 */
using System;
using System.IO;

namespace AutoUpdater.Common.Utilities
{
    public static class PathUtility
    {
        public static readonly string AppVersionFileName = "IOGuide2.exe";
        public static readonly string DataVersionFileName = "Version";

        /// <summary>
        /// Program files live in an "App" subfolder of the given root, and data files in a "Data"
        /// subfolder.
        /// </summary>
        public static string GetAppAbsolutePath(string path)
            => Path.Combine(path, "App");

        public static string GetDataAbsolutePath(string path)
            => Path.Combine(path, "Data");

        public static string GetAppVersionAbsolutePath(string path)
            => Path.Combine(GetAppAbsolutePath(path), AppVersionFileName);

        public static string GetDataVersionAbsolutePath(string path)
            => Path.Combine(GetDataAbsolutePath(path), DataVersionFileName);

        public static string GetRelativePath(string basePath, string path)
        {
            // Trimming trailing separators lets a base of C:\x\ or C:\x both match C:\x\a.txt.
            basePath = basePath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // Requiring a separator right after the prefix stops C:\xy\a.txt from matching base
            // C:\x.
            if (path.StartsWith(basePath) && path.Length > basePath.Length
                && (path[basePath.Length] == Path.DirectorySeparatorChar || path[basePath.Length] == Path.AltDirectorySeparatorChar))
            {
                // The +1 skips that separator, so C:\x\a\b.txt yields a\b.txt.
                return path.Substring(basePath.Length + 1);
            }
            else
            {
                // A path outside the base, or equal to it, throws with the path as the message.
                throw new FormatException(path);
            }
        }
    }
}
