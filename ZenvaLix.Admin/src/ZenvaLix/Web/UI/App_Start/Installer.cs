/*
 * Prepares the web app at startup by hooking assembly resolution for two located directories and
 * then registering assemblies found in each directory with ASP.NET compilation. An assembly is
 * skipped when its full name matches one already loaded in the app domain or begins with a
 * blacklisted prefix.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZenvaLix.Infrastructure.Runtime;

namespace ZenvaLix.Web.UI.App_Start
{
    public static class Installer
    {
        /// <summary>
        /// Matching uses StartsWith on the full name, so any assembly whose name begins with this
        /// prefix is excluded, not just the exact name.
        /// </summary>
        private readonly static List<string> BlacklistedAssemblyNames = new List<string>()
        {
            "System.Web.Mvc"
        };

        public static void PreStart()
        {
            // Resolvers are registered before any assembly below is loaded from file.
            RegisterAssemblyLoaderForAspDotNetRuntime();
            RegisterAssembliesForAspDotNetCompilation(new DynamicBinZenvaLixDirectoryLocator(AppDomain.CurrentDomain));
            RegisterAssembliesForAspDotNetCompilation(new DynamicAppsDirectoryLocator(AppDomain.CurrentDomain));
        }

        private static void RegisterAssemblyLoaderForAspDotNetRuntime()
        {
            new AssemblyLoader().RegisterAssemblyResolver(new DynamicBinZenvaLixDirectoryLocator(AppDomain.CurrentDomain));

            new AssemblyLoader().RegisterAssemblyResolver(new DynamicAppsDirectoryLocator(AppDomain.CurrentDomain));
        }

        private static void RegisterAssembliesForAspDotNetCompilation(IDirectoryLocator appsDirectory)
        {
            var assemblies = new AssemblyLocator().LocateAssemblies(appsDirectory.LocateAppsDirectory());

            var allLoadedAssemblies = GetNamesOfLoadedAssemblies();

            // Distinct drops repeated values in the located map so one entry is not registered
            // twice.
            foreach (var assembly in assemblies.Values.Distinct())
            {
                // Reads the identity from the file path without loading it, so filtering happens
                // before loading.
                var nameOfFoundAssembly = AssemblyName.GetAssemblyName(assembly.FullName);

                if (!allLoadedAssemblies.Contains(nameOfFoundAssembly.FullName) && !BlacklistedAssemblyNames.Any(x => nameOfFoundAssembly.FullName.StartsWith(x)))
                {
                    System.Web.Compilation.BuildManager.AddReferencedAssembly(AssemblyLoader.LoadAssemblyFromFileInfo(assembly));
                }
            }
        }

        /// <summary>
        /// Full names include version, culture and public key token, so another version of a loaded
        /// assembly still counts as not loaded.
        /// </summary>
        private static HashSet<string> GetNamesOfLoadedAssemblies()
        {
            var loaded = AppDomain.CurrentDomain.GetAssemblies();
            var names = new HashSet<string>();

            foreach (var assembly in loaded)
            {
                names.Add(assembly.FullName);
            }
            return (names);
        }
    }
}
