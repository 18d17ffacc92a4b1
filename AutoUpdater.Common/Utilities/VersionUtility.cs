/*
 * Loads release notes either from a static property of a compiled assembly or from a JSON file
 * that may be stored as Base64 text.
 */
using AutoUpdater.Common.Model;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace AutoUpdater.Common.Utilities
{
    public static class VersionUtility
    {
        public static Version DefaultVersion = new Version(0, 0, 0, 0);

        public static ReleaseNotes GetAppReleaseNotes(string path)
        {
            // Loading from bytes leaves the file itself unlocked.
            var assembly = Assembly.Load(File.ReadAllBytes(path));
            var type = assembly.GetType("IOGuide2.AppReleaseNote");

            if (type != null)
            {
                var property = type.GetProperty("AppReleaseNotes", BindingFlags.Static | BindingFlags.Public);

                if (property != null)
                {
                    // The cast throws InvalidCastException if the property holds another type.
                    return (ReleaseNotes)property.GetValue(null);
                }
            }
            throw new Exception("Failed to get app release notes.");
        }

        public static ReleaseNotes GetDataReleaseNotes(string path, bool isBase64 = false)
        {
            var json = File.ReadAllText(path);

            if (isBase64)
            {
                // The file text must itself be Base64 of UTF-8 JSON, otherwise this throws
                // FormatException.
                var bytes = Convert.FromBase64String(json);
                json = Encoding.UTF8.GetString(bytes);
            }

            // Deserializing adds each note to the set, so a duplicate version already throws here,
            // before Validate checks emptiness and order.
            var releaseNotes = JsonConvert.DeserializeObject<ReleaseNotes>(json);
            releaseNotes.Validate();
            return releaseNotes;
        }
    }
}
