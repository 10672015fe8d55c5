/*
 * Returns every directory named "bin" at any depth under the apps folder, except those whose full
 * path contains ".disabled" anywhere. That check is case-sensitive.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZenvaLix.Infrastructure.Runtime 
{
    public class AppsBinPathsLocator
    {
        public IEnumerable<DirectoryInfo> LocateBinPaths(DirectoryInfo appsFolder)
        {
            return
                appsFolder.GetDirectories("bin", SearchOption.AllDirectories).Where(
                    x => !x.FullName.Contains(".disabled"));
        }
    }
}
