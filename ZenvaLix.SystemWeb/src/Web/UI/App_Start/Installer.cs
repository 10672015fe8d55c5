/*
 * Registers assembly resolvers for two dynamic directories, then loads the assemblies found there
 * and adds them as ASP.NET compilation references, and finally registers two HTTP modules by type
 * name. PreStart runs these steps in order, and the module types are looked up only after the
 * directory assemblies are loaded, so the fallback scan in GetType can also find types in them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.Compilation;
using Microsoft.Web.Infrastructure.DynamicModuleHelper;
using ZenvaLix.Infrastructure.Runtime;

namespace ZenvaLix.Web.UI.App_Start {
    public static class Installer {

        public static void PreStart() {

            // Resolvers for both directories are registered before any assembly from them is
            // loaded below.
            RegisterAssemblyLoaderForAspDotNetRuntime();

            RegisterAssembliesForAspDotNetCompilation(new DynamicBinZenvaLixDirectoryLocator(AppDomain.CurrentDomain));
            RegisterAssembliesForAspDotNetCompilation(new DynamicAppsDirectoryLocator(AppDomain.CurrentDomain));

            DynamicModuleUtility.RegisterModule(GetType("Castle.MicroKernel.Lifestyle.PerWebRequestLifestyleModule, Castle.Windsor"));
            DynamicModuleUtility.RegisterModule(GetType("ZenvaLix.Web.UI.InitializeAppsModule, ZenvaLix.Admin"));
        }

        /// <summary>
        /// Resolves an assembly-qualified type name, first through Type.GetType and then by the
        /// bare type name across loaded assemblies, where the first assembly that has the type
        /// wins.
        /// </summary>
        private static Type GetType(string typeFullName) {
            var type = System.Type.GetType(typeFullName);

            if (type != null)
                return type;

            var typeName = typeFullName.Split(',')[0]; // take the type name only - ignore everything after the first comma

            //scan all loaded assemblies for the type
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                type = assembly.GetType(typeName);
                if (type != null)
                    return type;
            }


            // Neither lookup found the type, so this exception propagates out of PreStart.
            throw new InvalidOperationException("Could not instantiate a type of: '" + typeFullName + "'");
        }

        private static void RegisterAssemblyLoaderForAspDotNetRuntime() {
            new AssemblyLoader().RegisterAssemblyResolver(new DynamicBinZenvaLixDirectoryLocator(AppDomain.CurrentDomain));
            new AssemblyLoader().RegisterAssemblyResolver(new DynamicAppsDirectoryLocator(AppDomain.CurrentDomain));
        }

        /// <summary>
        /// Matched by prefix against each found assembly's full name, so any name beginning with
        /// System.Web.Mvc is skipped.
        /// </summary>
        private static readonly List<string> BlacklistedAssemblyNames = new List<string>() { "System.Web.Mvc" };

        private static void RegisterAssembliesForAspDotNetCompilation(IDirectoryLocator appsDirectory) {
            ConcurrentDictionary<string, FileInfo> assemblies = new AssemblyLocator().LocateAssemblies(appsDirectory.LocateAppsDirectory());

            // Snapshot taken once before the loop; a found file whose full name equals an already
            // loaded assembly's is not loaded again.
            HashSet<string> namesOfLoadedAssemblies = GetNamesOfLoadedAssemblies();

            foreach (FileInfo file in assemblies.Values.Distinct()) {
                AssemblyName nameOfFoundAssembly = AssemblyName.GetAssemblyName(file.FullName);
                if (!namesOfLoadedAssemblies.Contains(nameOfFoundAssembly.FullName) && !BlacklistedAssemblyNames.Any(x => nameOfFoundAssembly.FullName.StartsWith(x)))
                BuildManager.AddReferencedAssembly(AssemblyLoader.LoadAssemblyFromFileInfo(file));
            }
        }

        private static HashSet<string> GetNamesOfLoadedAssemblies() {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

            HashSet<string> result = new HashSet<string>();

            foreach (Assembly ass in assemblies) {
                result.Add(ass.FullName);
            }

            return result;
        }
    }
}
