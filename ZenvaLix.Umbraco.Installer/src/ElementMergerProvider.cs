/*
 * Picks the merger for an element by reflection, appending the element's local name to
 * ElementMerger to form a type name in this assembly.
 */
using System;
using System.Xml.Linq;

namespace ZenvaLix.Umbraco.Installer
{
    internal class ElementMergerProvider
    {
        private const string TypeName = "ZenvaLix.Umbraco.Installer.ElementMerger{0}, ZenvaLix.Umbraco.Installer";

        public IElementMerger GetMerger(XElement element)
        {
            var typeName = string.Format(TypeName, element.Name.LocalName);

            // The lookup ignores case and returns null instead of throwing; dependentAssembly
            // resolves to ElementMergerDependentAssembly, and anything unresolved falls back to
            // GenericElementMerger.
            var type = Type.GetType(typeName, false, true);

            if (type != null && typeof (IElementMerger).IsAssignableFrom(type))
            {
                return (IElementMerger) Activator.CreateInstance(type);
            }

            return new GenericElementMerger();
        }
    }
}
