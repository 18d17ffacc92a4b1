/*
 * The three kinds of request: release notes, release data, or one file.
 */
namespace AutoUpdater.Common.Model
{
    public enum RequestMethod
    {
        releaseNote,
        releaseData,
        file
    }
}
