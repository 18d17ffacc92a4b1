/*
 * Describes a release as a version file plus a list of files. Each file is identified by a path, a
 * content hash and a flag saying whether that hash was taken over the file's Base64 form.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace AutoUpdater.Common.Model
{
    public class ReleaseData
    {
        public FileData VersionFile { get; }

        public List<FileData> Files { get; }

        public ReleaseData(FileData versionFile, List<FileData> files)
        {
            VersionFile = versionFile ?? throw new ArgumentNullException(nameof(versionFile));
            Files = files ?? throw new ArgumentNullException(nameof(files));
        }
    }

    public class FileData
    {
        public string FilePath { get; }

        public byte[] Hash { get; }

        /// <summary>
        /// Written to JSON only when true; the constructor's default restores false when the
        /// property is absent.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public bool IsBase64 { get; }

        [JsonConstructor]
        public FileData(string filePath, byte[] hash, bool isBase64 = false)
        {
            FilePath = !string.IsNullOrEmpty(filePath) ? filePath : throw new ArgumentNullException(nameof(filePath));
            Hash = hash ?? throw new ArgumentNullException(nameof(hash));
            IsBase64 = isBase64;
        }

        /// <summary>
        /// Matches paths ignoring case and slash direction, so Data/A.txt equals data\a.txt.
        /// </summary>
        public bool IsEqualPath(string filePath)
            => string.Equals(FilePath.Replace('/', '\\'), filePath.Replace('/', '\\'), StringComparison.OrdinalIgnoreCase);
    }
}
