/*
 * Supplies the directory from which app assemblies are located.
 */
using System.IO;

namespace ZenvaLix.Infrastructure.Runtime {
    public interface IAppsDirectoryLocator {
        DirectoryInfo LocateAppsDirectory();
    }
}
