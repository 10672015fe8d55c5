/*
 * Scans a folder tree for dll files outside any ".disabled" directory and maps each one under
 * three names. The names are its full assembly name, its file name without extension, and that
 * name plus version. A null or missing folder yields an empty map, and when two files share a key
 * the later one found wins.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ZenvaLix.Infrastructure.Runtime
{
    public class AssemblyLocator
    {
        public ConcurrentDictionary<string, FileInfo> LocateAssemblies(DirectoryInfo directoryInfo)
        {
            ConcurrentDictionary<string, FileInfo> assemblyFileInfos = new ConcurrentDictionary<string, FileInfo>();
            if (directoryInfo == null)
                return assemblyFileInfos;
            if (!directoryInfo.Exists)
                return assemblyFileInfos;
            var fileInfos = directoryInfo.GetFiles("*.dll", SearchOption.AllDirectories).Where(DirectoryPathIsNotDisabled);
            foreach (var fileInfo in fileInfos)
            {
                // GetAssemblyName throws BadImageFormatException for dll files that are not .NET
                // assemblies; such files are skipped.
                try
                {
                    var assemblyName = AssemblyName.GetAssemblyName(fileInfo.FullName);
                    assemblyFileInfos[assemblyName.FullName] = fileInfo;
                    assemblyFileInfos[AssemblyNameWithoutExtension(fileInfo)] = fileInfo;
                    assemblyFileInfos[AssemblyNameWithoutExtensionAndVersion(fileInfo, assemblyName)] = fileInfo;
                }
                catch (BadImageFormatException)
                {
                }
            }
            return assemblyFileInfos;
        }

        string AssemblyNameWithoutExtensionAndVersion(FileInfo fileInfo, AssemblyName assemblyName)
        {
            return string.Format("{0}, Version={1}", AssemblyNameWithoutExtension(fileInfo), assemblyName.Version);
        }

        string AssemblyNameWithoutExtension(FileInfo fileInfo)
        {
            if (fileInfo.Name.EndsWith(fileInfo.Extension) && fileInfo.Extension != string.Empty)
            {
                // Cuts at the last occurrence of the extension, so "My.Lib.dll" becomes "My.Lib".
                return fileInfo.Name.Remove(fileInfo.Name.LastIndexOf(fileInfo.Extension));
            }
            return fileInfo.Name;
        }

        bool DirectoryPathIsNotDisabled(FileInfo arg)
        {
            // Any backslash-separated path segment ending in ".disabled", in any case, excludes
            // the file. For example, Apps\Foo.Disabled\bin\Foo.dll is skipped.
            return arg.FullName.Split('\\').All(segment=>!segment.EndsWith(".disabled",StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
