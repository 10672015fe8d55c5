/*
 * Applies every partial-component element in a configuration section to the components sharing its
 * id, then deletes the partial components. Each pair of partial and full component passes through
 * the mergers in registration order, and each merger edits the full component in place.
 */
using System.Collections.Generic;
using System.Xml;
using Castle.Windsor.Configuration.Interpreters;

namespace ZenvaLix.Infrastructure.Components.Windsor
{
    public class PartialComponentElementMerger
    {
        private readonly List<IPartialComponentMerger> _mergers = new List<IPartialComponentMerger>();

        public PartialComponentElementMerger()
        {
            AddMergers();
        }
        
        public void MergePartialComponentsIntoComponents(XmlNode rootNode)
        {
            // The leading // searches the whole owning document, not only beneath rootNode.
            var partialComponents = rootNode.SelectNodes("//partial-component");
            if (partialComponents == null)
                return;
            foreach (XmlElement partialComponent in partialComponents)
                MergePartialComponent(partialComponent, rootNode);
            // Removal waits until all partials are merged, since the mergers clone nodes out of
            // them.
            RemoveAllPartialComponents(rootNode);
        }
        
        private void MergePartialComponent(XmlElement partialComponent, XmlNode rootNode)
        {
            var id = partialComponent.GetAttribute("id");
            var originalComponents = rootNode.SelectNodes(string.Format("//component[@id=\"{0}\"]", id));
            // An id with no matching component stops the whole configuration with
            // ConfigurationProcessingException.
            if (originalComponents == null || originalComponents.Count == 0)
                throw new ConfigurationProcessingException(
                    string.Format(
                        "Found a partial-component with id '{0}', but could not find a matching component. Partial components can override existing components only. Make sure your partial component uses a component id, which already exisits.",
                        id));
            // Several components sharing the id all receive the same merge.
            foreach (XmlElement fullComponent in originalComponents)
            {
                foreach (var merger in _mergers)
                    merger.Merge(partialComponent, fullComponent);
            }
        }
        
        private void RemoveAllPartialComponents(XmlNode rootNode)
        {
            var partialComponents = rootNode.SelectNodes("//partial-component");
            if (partialComponents == null)
                return;
            foreach (XmlElement partialComponent in partialComponents)
            {
                // Children and attributes are cleared, then a comment directly before the element
                // is removed too, the same comment FullParameterMerger copies along.
                partialComponent.RemoveAll();
                var parent = partialComponent.ParentNode;
                if (partialComponent.PreviousSibling is XmlComment)
                {
                    parent.RemoveChild(partialComponent.PreviousSibling);
                }
                parent.RemoveChild(partialComponent);
            }
        }

        /// <summary>
        /// Attribute mergers run first, then parameters, dictionary entries and interceptors.
        /// </summary>
        protected void AddMergers()
        {
            AddMerger(new AttributeInsertAfterMerger());
            AddMerger(new AttributeInsertBeforeMerger());
            AddMerger(new AttributeRemoveMerger());
            AddMerger(new AttributeInsertMerger());
            AddMerger(new FullParameterMerger());
            AddMerger(new DictionaryMerger());
            AddMerger(new InterceptorsMerger());
        }

        protected void AddMerger(IPartialComponentMerger merger)
        {
            _mergers.Add(merger);
        }
    }
}
