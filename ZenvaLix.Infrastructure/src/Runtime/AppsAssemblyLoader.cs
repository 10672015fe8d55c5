/*
 * Resolves assembly load requests the runtime can't satisfy by looking up the requested name in a
 * static map of app assembly files, then loading a shadow copy instead of the original file.
 * RegisterAssemblyResolver must run first: it hooks the AssemblyResolve event and fills the map
 * once per process. Each copy goes into a folder named after the hash of the file's content, so a
 * rebuilt file lands in a new folder while an unchanged file reuses its earlier copy. A matching
 * .pdb next to the file is copied along with it, and all copying runs under one shared lock.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;

namespace ZenvaLix.Infrastructure.Runtime
{
    public class AppsAssemblyLoader
    {
        private const string PathToZenvaLixShadowCopyFolderName = @"TEMP/zenvaLixAppsAssemblyShadowCopy";

        /// <summary>
        /// This map is shared by every instance and filled only by the first registration; its keys
        /// are matched against the full assembly name the runtime requests.
        /// </summary>
        private static ConcurrentDictionary<string, FileInfo> _appFileInfos;

        private IAppsDirectoryLocator _appsDirectory;
        private static readonly object Lock = new object();

        public void RegisterAssemblyResolver()
        {
            var appDomain = AppDomain.CurrentDomain;

            appDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            _appsDirectory = new DynamicAppsDirectoryLocator(appDomain);
            // Later calls keep the existing map but still subscribe the handler again and replace
            // the locator.
            if (_appFileInfos == null)
            {
                _appFileInfos = new AppsAssemblyLocator().LocateAppAssemblies(_appsDirectory.LocateAppsDirectory());
            }
        }

        Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly assemblyToBeLoaded = null;
            FileInfo foundFileInfo;
            // A name missing from the map returns null, which tells the runtime this handler did
            // not resolve it.
            if (_appFileInfos.TryGetValue(args.Name, out foundFileInfo))
            {
                assemblyToBeLoaded = LoadAssemblyFromFileInfo(foundFileInfo);
            }

            return assemblyToBeLoaded;
        }

        public static Assembly LoadAssemblyFromFileInfo(FileInfo assemblyFileInfo)
        {
            var copiedFile = CopyFileToTemporaryLocation(assemblyFileInfo);
            return Assembly.Load(AssemblyName.GetAssemblyName(copiedFile.FullName));
        }

        private static FileInfo CopyFileToTemporaryLocation(FileInfo source)
        {
            // The lock keeps concurrent resolves of the same file from creating and copying into
            // one folder at once.
            lock (Lock)
            {
                //a directory is created for each file. Then we know that the right assembly will be resolved
                var temporaryPath = Path.Combine(GetShadowCopyFolderPath(), GetMd5HashCodeForFileContent(source));
                Directory.CreateDirectory(temporaryPath);
                var copiedFullNameWithPath = ShadowCopyAssembly(source, temporaryPath);

                //make the shadow copy copy of pdb
                ShadowCopyPdb(source, temporaryPath);

                return new FileInfo(copiedFullNameWithPath);
            }
        }

        private static void ShadowCopyPdb(FileInfo source, string temporaryPath)
        {
            var extension = Path.GetExtension(source.FullName);
            // For example, C:\apps\Foo.dll gives C:\apps\Foo.pdb.
            var pdbFileName = source.FullName.Substring(0, source.FullName.Length - extension.Length) + ".pdb";
            if (File.Exists(pdbFileName))
            {
                var pdbCopyPath = temporaryPath + "\\" + Path.GetFileNameWithoutExtension(source.FullName) + ".pdb";
                if (!File.Exists(pdbCopyPath)) File.Copy(pdbFileName, pdbCopyPath);
            }
        }

        private static string ShadowCopyAssembly(FileInfo source, string temporaryPath)
        {
            var copiedFullNameWithPath = temporaryPath + "\\" + source.Name;
            // An existing copy is reused, since the same folder name means the same content.
            if (!File.Exists(copiedFullNameWithPath))
            {
                File.Copy(source.FullName, copiedFullNameWithPath);
            }
            return copiedFullNameWithPath;
        }

        /// <summary>
        /// Creates a Hash that is used to make each copy unique. This enables developers to recompile assemblies without
        /// restarting the hosting application.
        /// </summary>
        private static string GetMd5HashCodeForFileContent(FileInfo fi)
        {
            using (var md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(fi.FullName))
                {
                    var md5Hash = md5.ComputeHash(stream);
                    // The 16 hash bytes become 32 hex characters with the dashes removed, so
                    // "0A-1B" becomes "0A1B".
                    return BitConverter.ToString(md5Hash).Replace("-", String.Empty);
                }
            }
        }

        private static string GetShadowCopyFolderPath()
        {
            return AppDomain.CurrentDomain.GetData("DataDirectory") + "\\" + PathToZenvaLixShadowCopyFolderName;
        }
    }
}
