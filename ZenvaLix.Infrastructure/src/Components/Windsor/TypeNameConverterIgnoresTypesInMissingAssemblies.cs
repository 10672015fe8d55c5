/*
 * Type name converter that leaves out of its type scan any assembly whose types cannot be loaded,
 * instead of failing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Castle.Core.Internal;
using Castle.MicroKernel.SubSystems.Conversion;

namespace ZenvaLix.Infrastructure.Components.Windsor
{
    internal class TypeNameConverterIgnoresTypesInMissingAssemblies : TypeNameConverter
    {
        private readonly HashSet<Assembly> _assemblies = new HashSet<Assembly>();

        public TypeNameConverterIgnoresTypesInMissingAssemblies(ITypeNameParser parser) : base(parser)
        {
        }

        protected override bool ShouldSkipAssembly(Assembly assembly)
        {
            try
            {
                // Any assembly seen before returns true, including ones that passed; it is
                // recorded before enumeration, so a failing one is also skipped on later calls.
                if (_assemblies.Contains(assembly) || base.ShouldSkipAssembly(assembly) || assembly.IsDynamic)
                    return true;
                _assemblies.Add(assembly);
                // Enumerating the types here sends load errors into the catch blocks below.
                ReflectionUtil.GetAvailableTypes(assembly, false);
                return false;
            }
            catch (FileNotFoundException)
            {
                return true;
            }
            catch (FileLoadException)
            {
                return true;
            }
            catch (TypeLoadException)
            {
                return true;
            }
        }
    }
}
