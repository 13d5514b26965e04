/*
 * Declares an internal class that has no members.
 */
namespace MxBikesLauncher.Components
{
    internal class DownloaderClasses
    {
    }
}
