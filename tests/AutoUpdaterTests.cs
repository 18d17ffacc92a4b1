/*
 * Tests the updater's helpers: hashing, reading release notes from a plain or Base64 file and from
 * a program file, the JSON form of a release listing, argument checks, the layout of the update
 * folder, the single-instance mutex and the singleton base. Each test instance works in its own
 * temporary folder, created when the instance is built and deleted with all its contents on
 * Dispose.
 */
using AutoUpdater.Common.Extensions;
using AutoUpdater.Common.Model;
using AutoUpdater.Common.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Xunit;

namespace Tests
{
    public class AutoUpdaterTests : IDisposable
    {
        readonly string _root = Directory.CreateTempSubdirectory("updater").FullName;

        public void Dispose() => Directory.Delete(_root, true);

        string WriteFile(string relativePath, string text)
        {
            var path = Path.Combine(_root, relativePath);
            // Creating the missing folders first lets nested relative paths such as Data/Version
            // be written.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void ComputeHash_HashesFromPosition_RawOrAsBase64()
        {
            var bytes = new byte[] { 9, 1, 2, 3 };
            var stream = new MemoryStream(bytes) { Position = 1 };
            // Hashing starts at the stream's position, so only bytes 1, 2 and 3 count.
            Assert.Equal(SHA256.HashData(bytes[1..]), HashUtility.ComputeHash(stream));

            stream.Position = 1;
            var base64 = Encoding.UTF8.GetBytes(Convert.ToBase64String(bytes[1..]));
            // With the flag set, the hash covers the UTF-8 text of the Base64 form of the
            // remaining bytes, not the bytes themselves.
            Assert.Equal(SHA256.HashData(base64), HashUtility.ComputeHash(stream, true));
        }

        [Fact]
        public void GetDataReleaseNotes_ReadsPlainAndBase64()
        {
            // Two entries in ascending version order, so the latest must be the second.
            const string json = "[{\"Version\":\"1.0.0\",\"DateTime\":\"2026-01-02\",\"Content\":\"a\"},"
                + "{\"Version\":\"1.2.0\",\"DateTime\":\"2026-03-04\",\"Content\":\"b\"}]";
            var plain = VersionUtility.GetDataReleaseNotes(WriteFile("Version", json));
            // The same JSON stored as Base64 text must read the same when the flag is true.
            var base64 = VersionUtility.GetDataReleaseNotes(WriteFile("Version64", Convert.ToBase64String(Encoding.UTF8.GetBytes(json))), true);

            foreach (var notes in new[] { plain, base64 })
            {
                Assert.Equal(2, notes.Count);
                // LatestVersion is the highest version, 1.2.0, and LatestReleaseNote is that
                // version's entry.
                Assert.Equal(new Version(1, 2, 0), notes.LatestVersion);
                Assert.Equal(new DateTime(2026, 3, 4), notes.LatestReleaseNote.DateTime);
                Assert.Equal("b", notes.LatestReleaseNote.Content);
            }
        }

        /// <summary>
        /// Each case breaks one rule of a history: it must not be empty, it must be sorted by
        /// version and by date in step, and no version may repeat.
        /// </summary>
        [Theory]
        [InlineData("[]", "Release notes cannot be empty.")]
        [InlineData("[{\"Version\":\"2.0\",\"DateTime\":\"2026-01-01\"},{\"Version\":\"1.0\",\"DateTime\":\"2026-02-01\"}]", "Release versions are not sorted by version.")]
        [InlineData("[{\"Version\":\"1.0\",\"DateTime\":\"2026-02-01\"},{\"Version\":\"2.0\",\"DateTime\":\"2026-01-01\"}]", "Release versions are not sorted by release date.")]
        [InlineData("[{\"Version\":\"1.0\",\"DateTime\":\"2026-01-01\"},{\"Version\":\"1.0\",\"DateTime\":\"2026-02-01\"}]", "1.0 version is already present.")]
        public void GetDataReleaseNotes_RejectsBadHistory(string json, string message)
        {
            var error = Assert.ThrowsAny<Exception>(() => VersionUtility.GetDataReleaseNotes(WriteFile("Version", json)));
            // The message is searched in the whole exception text, so it may sit in an inner
            // exception.
            Assert.Contains(message, error.ToString());
        }

        [Fact]
        public void GetAppReleaseNotes_ReadsTheProgramFile()
        {
            var path = PathUtility.GetAppVersionAbsolutePath(_root);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The notes are read from an assembly copied to the app version path; the assembly
            // that holds the notes class plays that program.
            File.Copy(typeof(IOGuide2.AppReleaseNote).Assembly.Location, path);

            var notes = VersionUtility.GetAppReleaseNotes(path);
            Assert.Equal(IOGuide2.AppReleaseNote.AppReleaseNotes.LatestVersion, notes.LatestVersion);

            File.Copy(typeof(AutoUpdaterTests).Assembly.Location, path, true);
            // An assembly without the notes class, here the test assembly itself, must fail with
            // exactly this message.
            Assert.Equal("Failed to get app release notes.", Assert.Throws<Exception>(() => VersionUtility.GetAppReleaseNotes(path)).Message);
        }

        [Fact]
        public void ReleaseData_SurvivesJsonRoundTrip()
        {
            var data = new ReleaseData(new FileData("App/IOGuide2.exe", new byte[] { 1, 2 }),
                new List<FileData> { new FileData("Data/Version", new byte[] { 3 }, true), new FileData("App/a.dll", new byte[] { 4 }) });

            var json = JsonConvert.SerializeObject(data);
            var back = JsonConvert.DeserializeObject<ReleaseData>(json);

            // IsBase64 appears once in the JSON, only for the file where it is true, so a false
            // flag is left out.
            Assert.Equal(1, json.Split("IsBase64").Length - 1);
            Assert.Equal("App/IOGuide2.exe", back.VersionFile.FilePath);
            Assert.Equal(new byte[] { 1, 2 }, back.VersionFile.Hash);
            Assert.True(back.Files[0].IsBase64);
            Assert.False(back.Files[1].IsBase64);
            // IsEqualPath ignores letter case and slash direction: App/a.dll matches APP\A.DLL but
            // not a different name.
            Assert.True(back.Files[1].IsEqualPath("APP\\A.DLL"));
            Assert.False(back.Files[1].IsEqualPath("App/b.dll"));
        }

        [Fact]
        public void ReleaseData_RejectsNullArguments()
        {
            var file = new FileData("a", new byte[0]);
            Assert.Throws<ArgumentNullException>(() => new ReleaseData(null, new List<FileData>()));
            Assert.Throws<ArgumentNullException>(() => new ReleaseData(file, null));
            // An empty file path is rejected like a null one.
            Assert.Throws<ArgumentNullException>(() => new FileData("", new byte[0]));
            Assert.Throws<ArgumentNullException>(() => new FileData("a", null));
        }

        [Fact]
        public void PathUtility_LaysOutTheUpdateFolder()
        {
            Assert.Equal(Path.Combine(_root, "App", "IOGuide2.exe"), PathUtility.GetAppVersionAbsolutePath(_root));
            Assert.Equal(Path.Combine(_root, "Data", "Version"), PathUtility.GetDataVersionAbsolutePath(_root));
            Assert.Equal(Path.Combine("Data", "Version"), PathUtility.GetRelativePath(_root, PathUtility.GetDataVersionAbsolutePath(_root)));
            // A path outside root is rejected with a FormatException.
            Assert.Throws<FormatException>(() => PathUtility.GetRelativePath(_root, "/elsewhere/file"));
            // A trailing separator on root gives the same relative path.
            Assert.Equal(Path.Combine("Data", "Version"), PathUtility.GetRelativePath(_root + Path.DirectorySeparatorChar, PathUtility.GetDataVersionAbsolutePath(_root)));
            // A sibling folder whose name only starts with root's name, such as root followed by
            // 2, still counts as outside root.
            Assert.Throws<FormatException>(() => PathUtility.GetRelativePath(_root, PathUtility.GetDataVersionAbsolutePath(_root + "2")));
        }

        [Fact]
        public void MutexUtility_GivesTheMutexToItsFirstHolder()
        {
            // A fresh GUID in the name means no other holder can exist, so the first caller gets
            // the mutex.
            using var mutex = MutexUtility.CreateMutexInstance("Tests." + Guid.NewGuid());
            Assert.NotNull(mutex);
        }

        [Fact]
        public void Example_ExitsWhenAnotherInstanceHoldsTheMutex()
        {
            // The test holds the example's mutex itself and then runs the example as a separate
            // process, so the example finds the name already taken.
            using var mutex = new Mutex(true, AutoUpdater.Example.Program.MutexName, out var created);
            Assert.True(created);

            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "AutoUpdater.Example.dll"));
            start.ArgumentList.Add(_root);
            using var process = Process.Start(start);
            process.WaitForExit();

            // The blocked example must end with exit code 255 and print nothing.
            Assert.Equal(255, process.ExitCode);
            Assert.Equal("", process.StandardOutput.ReadToEnd());
        }

        /// <summary>
        /// Shared has only a private constructor, yet This must still return an instance.
        /// </summary>
        class Shared : SingletonBase<Shared>
        {
            Shared() { }
        }

        [Fact]
        public void SingletonBase_MakesOneInstance()
        {
            Assert.NotNull(Shared.This);
            // Repeated reads of This give the same object.
            Assert.Same(Shared.This, Shared.This);
        }
    }
}
