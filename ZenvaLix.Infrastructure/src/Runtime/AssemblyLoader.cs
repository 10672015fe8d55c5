/*
 * Resolves assemblies from the apps folder when the runtime cannot find them.
 * RegisterAssemblyResolver hooks AppDomain.AssemblyResolve and fills a static name-to-file map
 * built by AssemblyLocator. On a resolve request the file is copied, with its pdb, into a shadow
 * folder named after the MD5 of its content and loaded from there. Identical content reuses an
 * existing copy, and changed content gets a new folder.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace ZenvaLix.Infrastructure.Runtime 
{
    public class AssemblyLoader
    {
        /// <summary>
        /// Static and shared by all instances. Each registration adds entries, and a later file
        /// with the same key overwrites an earlier one.
        /// </summary>
        static ConcurrentDictionary<string, FileInfo> _assemblyFileInfos;
        private static readonly object Lock = new object();
        const string PathToZenvaLixShadowCopyFolderName = @"TEMP/zenvaLixAppsAssemblyShadowCopy";

        public void RegisterAssemblyResolver(IDirectoryLocator directoryLocator)
        {
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            if (_assemblyFileInfos == null)
            {
                _assemblyFileInfos = new ConcurrentDictionary<string, FileInfo>();
            }
            var fileNames = new AssemblyLocator().LocateAssemblies(directoryLocator.LocateAppsDirectory());
            foreach (var fileName in fileNames.Keys)
            {
                _assemblyFileInfos[fileName] = fileNames[fileName];
            }
        }

        Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly assembly = null;
            FileInfo assemblyFileInfo;
            // Keys include the full display name, the bare file name and the name with version.
            // Returning null for an unknown name tells the runtime this handler cannot supply it.
            if (_assemblyFileInfos.TryGetValue(args.Name, out assemblyFileInfo))
            {
                assembly = LoadAssemblyFromFileInfo(assemblyFileInfo);
            }
            return assembly;
        }

        public static Assembly LoadAssemblyFromFileInfo(FileInfo assemblyFileInfo)
        {
            // The name is read from the shadow copy, so the load refers to the copied file rather
            // than the original path.
            return Assembly.Load(AssemblyName.GetAssemblyName(CopyFileToTemporaryLocation(assemblyFileInfo).FullName));
        }

        static FileInfo CopyFileToTemporaryLocation(FileInfo source)
        {
            // The lock serializes directory creation and copying, so concurrent resolves of the
            // same file do not race on the same target paths.
            lock (Lock)
            {
                // For example, a DataDirectory of C:\site\App_Data gives
                // C:\site\App_Data\TEMP/zenvaLixAppsAssemblyShadowCopy\ plus 32 hex characters of
                // the content hash.
                var safeFolder = Path.Combine(GetShadowCopyFolderPath(), GetMd5HashCodeForFileContent(source));

                Directory.CreateDirectory(safeFolder);
                var temporaryPath = ShadowCopyAssembly(source, safeFolder);

                // The pdb is placed beside the copied dll so symbols sit next to the loaded file.
                ShadowCopyPdb(source, safeFolder);

                return new FileInfo(temporaryPath);
            }
        }

        static void ShadowCopyPdb(FileInfo source, string temporaryPath)
        {
            // Retrieve the file extension of the source file
            var extension = Path.GetExtension(source.FullName);
            // Turn current path into a path with .pdb extension
            var pathBeforeExtension = source.FullName.Substring(0, source.FullName.Length - extension.Length);
            // For example, C:\apps\x\bin\Foo.dll maps to C:\apps\x\bin\Foo.pdb.
            var pdbpath = pathBeforeExtension + ".pdb";

            if (File.Exists(pdbpath))
            {
                var safeTemporaryPdbPath = temporaryPath + "\\" + Path.GetFileNameWithoutExtension(source.FullName) + ".pdb";
                // The folder is keyed by content hash, so an existing file there already holds the
                // copy and is kept.
                if (!File.Exists(safeTemporaryPdbPath))
                    File.Copy(pdbpath, safeTemporaryPdbPath);
            }


        }

        static string ShadowCopyAssembly(FileInfo source, string temporaryPath)
        {
            var safeTemporaryPath = temporaryPath + "\\" + source.Name;

            // An existing copy in the hash folder is reused rather than overwritten.
            if (!File.Exists(safeTemporaryPath))
                File.Copy(source.FullName, safeTemporaryPath);

            return safeTemporaryPath;
        }

        static string GetMd5HashCodeForFileContent(FileInfo fi)
        {
            // BitConverter yields pairs like "0A-1B"; removing the dashes leaves 32 uppercase hex
            // characters.
            using (MD5 md5 = MD5.Create())
                using (var stream = File.OpenRead(fi.FullName))
                    return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "");
        }

        static string GetShadowCopyFolderPath()
        {
            // String.Concat treats a null DataDirectory as empty, which gives a path starting with
            // "\TEMP/...".
            return String.Concat(AppDomain.CurrentDomain.GetData("DataDirectory"), "\\", PathToZenvaLixShadowCopyFolderName);
        }
    }
}
