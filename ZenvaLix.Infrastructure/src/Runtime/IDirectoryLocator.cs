/*
 * Contract for locating the apps directory as a DirectoryInfo.
 */
using System.IO;

namespace ZenvaLix.Infrastructure.Runtime
{
    public interface IDirectoryLocator
    {
        DirectoryInfo LocateAppsDirectory();
    }
}
