/*
 * Updates a matched target dependentAssembly from the source by copying attributes and recursing
 * into child elements the target already has.
 */
using System;
using System.Xml.Linq;

namespace ZenvaLix.Umbraco.Installer
{
    internal class ElementMergerDependentAssembly : IElementMerger
    {
        public void Merge(XElement target, XElement source)
        {
            if (source.Name.LocalName != "dependentAssembly")
            {
                throw new InvalidOperationException("sourceChild must represent a 'dependentAssembly' xml element.");
            }

            Update(target, source);
        }

        void Update(XElement target, XElement source)
        {
            // A missing attribute is added as a copy, because the source attribute still has a
            // parent; an existing one has its value overwritten.
            foreach (var sourceChild in source.Attributes())
            {
                if (target.Attribute(sourceChild.Name) == null)
                {
                    target.Add(sourceChild);
                    continue;
                }

                target.Attribute(sourceChild.Name).Value = sourceChild.Value;
            }

            foreach (var sourceChild in source.Elements())
            {
                // Source children that are absent from the target are not added. Only the first
                // same-named target child is updated; for example, a bindingRedirect's newVersion
                // replaces the old value.
                if (target.Element(sourceChild.Name) != null)
                {
                    Update(target.Element(sourceChild.Name), sourceChild);
                }
            }
        }
    }
}
