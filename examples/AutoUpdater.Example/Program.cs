/*
 * Prints the latest app and data versions found under the folder given as the first argument, then
 * prints, as indented JSON, a release listing of every file under that folder with its hash, with
 * the app version file picked out. All of it runs inside a named mutex; a test shows that while
 * another holder has the mutex, the program prints nothing and ends with exit code 255.
 */
using AutoUpdater.Common.Model;
using AutoUpdater.Common.Utilities;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;

namespace AutoUpdater.Example
{
    public static class Program
    {
        /// <summary>
        /// The tests take a mutex under this name to check that a second run exits.
        /// </summary>
        public const string MutexName = "AutoUpdater.Example";

        public static void Main(string[] args)
        {
            using (MutexUtility.CreateMutexInstance(MutexName))
            {
                var root = Path.GetFullPath(args[0]);

                Console.WriteLine($"App version: {VersionUtility.GetAppReleaseNotes(PathUtility.GetAppVersionAbsolutePath(root)).LatestVersion}");
                Console.WriteLine($"Data version: {VersionUtility.GetDataReleaseNotes(PathUtility.GetDataVersionAbsolutePath(root)).LatestVersion}");

                // Sorting by full path keeps the file order in the JSON the same from run to run.
                var files = Directory.GetFiles(root, "*", SearchOption.AllDirectories).OrderBy(x => x).Select(x => ToFileData(root, x)).ToList();
                // Single throws unless exactly one listed file matches the relative path of the
                // app version file.
                var versionFile = files.Single(x => x.IsEqualPath(PathUtility.GetRelativePath(root, PathUtility.GetAppVersionAbsolutePath(root))));
                Console.WriteLine(JsonConvert.SerializeObject(new ReleaseData(versionFile, files), Formatting.Indented));
            }
        }

        static FileData ToFileData(string root, string path)
        {
            using (var stream = File.OpenRead(path))
            {
                // The stored path is relative to root, so the listing does not depend on where the
                // folder sits.
                return new FileData(PathUtility.GetRelativePath(root, path), HashUtility.ComputeHash(stream));
            }
        }
    }
}
