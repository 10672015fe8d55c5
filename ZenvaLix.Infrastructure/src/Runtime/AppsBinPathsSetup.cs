/*
 * Asks a locator for the current domain's apps directory, gets that directory's bin directories
 * from a second locator, and appends each full path to the domain's private probing path.
 */
using System.Collections.Generic;
using System.IO;
using ZenvaLix.Infrastructure.Runtime;

namespace ZenvaLix.Infrastructure.Runtime
{
	public class AppsBinPathsSetup
    {
        public void AddAppBinPathsToCurrentDomain()
        {
            var domain = System.AppDomain.CurrentDomain;
            var directory = new DynamicAppsDirectoryLocator(domain).LocateAppsDirectory();
            var locator = new AppsBinPathsLocator();
            IEnumerable<DirectoryInfo> directories = locator.LocateBinPaths(directory);
            foreach (var dir in directories){
                // Only assembly loads made after this call search the appended path, so this must
                // run before any of those assemblies are needed.
                domain.AppendPrivatePath(dir.FullName);
            }
        }
    }
}
