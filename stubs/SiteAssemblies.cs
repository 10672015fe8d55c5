// Part of the host stand-ins (compiled into Umbraco 7's and Umbraco 8's start and into Courier's engine, each its own
// internal copy): how a host finds the classes of the site that plug into it, by looking through the site's bin folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

internal static class SiteAssemblies
{
    /// <summary>The types of the site's bin assemblies that reference an assembly the host's filter accepts.</summary>
    internal static IEnumerable<Type> Types(Func<AssemblyName, bool> usesHost)
    {
        var bin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppDomain.CurrentDomain.RelativeSearchPath ?? "");
        foreach (var file in Directory.GetFiles(bin, "*.dll"))
        {
            Assembly assembly;
            try
            {
                assembly = Assembly.Load(AssemblyName.GetAssemblyName(file));
            }
            catch (BadImageFormatException)
            {
                continue;
            }
            if (!assembly.GetReferencedAssemblies().Any(usesHost))
            {
                continue;
            }
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(x => x != null).ToArray();
            }
            foreach (var type in types)
            {
                yield return type;
            }
        }
    }
}
