using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ZenvaLix.Infrastructure.Runtime
{
    /// <summary>
    /// When passed a directory with assemblies. No matter how deeply nested. These can be accessed by their fullname 
    /// </summary>
    public class AppsAssemblyLocator
    {
        /// <summary>
        /// Finds assemblies based on a zenvalix data container name (Directory path)
        /// </summary>
        /// <param name="appsFolder">The folder for the container</param>
        /// <returns>The assembly files keyed by assembly full name and by file name without extension</returns>
        public ConcurrentDictionary<string, FileInfo> LocateAppAssemblies(DirectoryInfo appsFolder)
        {
            var assemblyTable = new ConcurrentDictionary<string, FileInfo>();

            var appAssemblies = from fileInfo in appsFolder.GetFiles("*.dll", SearchOption.AllDirectories)
                                where DirectoryPathIsNotDisabled(fileInfo)
                                select fileInfo;

            foreach (var appAssembly in appAssemblies)
            {
                try
                {
                    var assemblyName = AssemblyName.GetAssemblyName(appAssembly.FullName);

                    // Each file is stored under two keys, its assembly full name and its bare file
                    // name. When files collide, the last one enumerated wins.
                    assemblyTable[assemblyName.FullName] = appAssembly;
                    assemblyTable[AssemblyNameWithoutExtension(appAssembly)] = appAssembly;
                }
                catch(BadImageFormatException)
                {
                    // We probably got a x86 or AnyCPU DLL which cannot be assessed as a .NET dll at runtime
                }
            }

            return assemblyTable;
        }

        private static string AssemblyNameWithoutExtension(FileInfo fileInfo)
        {
            // Strips the final extension, so "App.Core.dll" is stored under "App.Core".
            if (fileInfo.Name.EndsWith(fileInfo.Extension) && fileInfo.Extension != string.Empty)
                return fileInfo.Name.Remove(fileInfo.Name.LastIndexOf(fileInfo.Extension));

            return fileInfo.Name;
        }

        private bool DirectoryPathIsNotDisabled(FileInfo arg)
        {
            // Any folder segment ending in ".disabled", in any case, excludes every file beneath
            // it. Paths are split on backslash only.
            return arg.FullName.Split('\\').All(segment => !segment.EndsWith(".disabled", StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
