/*
 * Holds a release history as a set of notes, each with a version, a release date and text, and
 * rejects any duplicate version. Validate checks that the set is non-empty and that, in
 * enumeration order, neither versions nor dates ever fall. The latest-version properties read the
 * last note in that order, which after Validate is the highest version.
 */
using AutoUpdater.Common.JsonConverters;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AutoUpdater.Common.Model
{
    public class ReleaseNotes : HashSet<ReleaseNote>
    {
        public Version LatestVersion => LatestReleaseNote.Version;

        /// <summary>
        /// Throws InvalidOperationException when the set is empty.
        /// </summary>
        public ReleaseNote LatestReleaseNote => this.Last();

        public ReleaseNotes()
            : base(new ReleaseNoteComparer())
        {
        }

        public void Validate()
        {
            // Check if it has any release note.
            if (!this.Any())
            {
                throw new Exception("Release notes cannot be empty.");
            }

            // Check if it is sorted by version.
            if (!IsSorted(this.ToList(), x => x.Version))
            {
                throw new Exception("Release versions are not sorted by version.");
            }

            // Check if it is sorted by release date.
            if (!IsSorted(this.ToList(), x => x.DateTime))
            {
                throw new Exception("Release versions are not sorted by release date.");
            }
        }

        /// <summary>
        /// Returns true when each key is no greater than the next; an empty or one-item list
        /// passes, while versions 1.0, 1.1, 1.0 fail at the third item.
        /// </summary>
        static bool IsSorted<T, TKey>(List<T> list, Func<T, TKey> keySelector) where TKey : IComparable<TKey>
        {
            for (var i = 1; i < list.Count; i++)
            {
                if (keySelector(list[i - 1]).CompareTo(keySelector(list[i])) > 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Every note hashes to 0, so each Add compares against all existing notes, and a matching
        /// version throws instead of reporting equality; Add therefore never silently skips a note.
        /// </summary>
        class ReleaseNoteComparer : IEqualityComparer<ReleaseNote>
        {
            public bool Equals(ReleaseNote x, ReleaseNote y)
            {
                if (x.Version == y.Version)
                {
                    throw new Exception($"{x.Version} version is already present.");
                }
                else
                {
                    return false;
                }
            }

            public int GetHashCode(ReleaseNote obj) => 0;
        }
    }

    public class ReleaseNote
    {
        [JsonConverter(typeof(VersionJsonConverter))]
        public Version Version { get; }

        [JsonConverter(typeof(DateTimeJsonConverter))]
        public DateTime DateTime { get; }

        public string Content { get; }

        public ReleaseNote(Version version, DateTime dateTime, string content)
        {
            Version = version ?? throw new ArgumentNullException(nameof(version));
            DateTime = dateTime;
            Content = content;
        }
    }
}
