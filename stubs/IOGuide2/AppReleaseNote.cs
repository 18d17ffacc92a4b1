// Stand-in for the program whose release notes the updater reads: VersionUtility.GetAppReleaseNotes
// loads root/App/IOGuide2.exe and reads IOGuide2.AppReleaseNote.AppReleaseNotes. That program is
// not part of this repository; this assembly carries only the notes, built in code.
using AutoUpdater.Common.Model;
using System;

namespace IOGuide2
{
    public static class AppReleaseNote
    {
        public static ReleaseNotes AppReleaseNotes
        {
            get
            {
                return new ReleaseNotes
                {
                    new ReleaseNote(new Version(1, 0, 0, 0), new DateTime(2026, 1, 15), "First release."),
                    new ReleaseNote(new Version(1, 1, 0, 0), new DateTime(2026, 6, 1), "Reads the data version."),
                    new ReleaseNote(new Version(1, 2, 0, 0), new DateTime(2026, 11, 20), "Single instance."),
                };
            }
        }
    }
}
