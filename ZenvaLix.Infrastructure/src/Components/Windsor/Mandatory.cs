/*
 * Holds shared merge infrastructure for partial components. AbstractAttributeMerger is a template:
 * Merge finds partial elements carrying the subclass's attribute, locates full-component elements
 * whose text equals that attribute's value, and calls MergeOperation once per target with fresh
 * copies. AbstractPartialComponentsMerger collects the plain leaf values under parameters while
 * excluding elements that carry any merge attribute. MandatoryAttribute is a bare marker for
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Castle.MicroKernel.Registration;
using Castle.Windsor.Configuration.Interpreters;

namespace ZenvaLix.Infrastructure.Components.Windsor 
{
	/// <summary>
	/// Marker attribute with no members; it can only be applied to properties.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class MandatoryAttribute : Attribute
	{
	}

    public abstract class AbstractAttributeMerger : IPartialComponentMerger
    {
        protected abstract string AttributeName { get; }

        protected abstract void MergeOperation(XmlElement targetElement, XmlElement partialElement, XmlComment comment);

        /// <summary>
        /// Each partial element's attribute value is treated as a text to look for in the full
        /// component. For example, remove="foo" matches every element whose direct text node is
        /// exactly "foo".
        /// </summary>
        public virtual void Merge(XmlElement partialComponent, XmlElement fullComponent)
        {
            var nodes = partialComponent.SelectNodes(string.Format(".//*[@{0}]", AttributeName));
            if (nodes == null)
                return;

            foreach (XmlElement node in nodes)
            {
                var value = node.GetAttribute(AttributeName);

                var targetNodes = fullComponent.SelectNodes(string.Format(".//*[text()=\"{0}\"]", value));
                if (targetNodes == null)
                    throw new ConfigurationProcessingException(
                        string.Format("partial-component with {1} attribute could not find an element with text value = '{0}'", value, AttributeName));

                // The comment comes from the partial component as a whole, so it accompanies every
                // element merged from it.
                var comment = partialComponent.PreviousSibling as XmlComment;

                foreach (XmlElement targetNode in targetNodes)
                {
                    XmlComment outputComment = null;
                    if (comment != null)
                    {
                        // An XmlNode can sit in only one place in a tree. The comment and the
                        // element are therefore cloned once per target; reusing one instance would
                        // move it from target to target.
                        outputComment = (XmlComment)comment.CloneNode(true);
                    }
                    MergeOperation(targetNode, (XmlElement)node.CloneNode(true), outputComment);
                }
            }
        }
    }

    public abstract class AbstractPartialComponentsMerger : IPartialComponentMerger
    {
        protected AbstractPartialComponentsMerger()
        {
            // The "@" prefix makes each entry an XPath attribute test, ready to be joined into a
            // predicate.
            AttributesToLookFor = new[] { "@insert", "@insert-before", "@insert-after", "@remove" };
        }

        private IList<string> AttributesToLookFor { get; set; }

        public abstract void Merge(XmlElement partialComponent, XmlElement fullComponent);

        /// <summary>
        /// Selects elements that have a parameters ancestor, no dictionary ancestor, no child
        /// elements and none of the merge attributes. This yields the plain parameter values. The
        /// result is an empty list rather than null when nothing is selected.
        /// </summary>
        protected IEnumerable<XmlElement> GetPureLeafElements(XmlElement component)
        {
            // Do not select the extra stuff from partial components.
            var selectedNodes = component.SelectNodes(".//*[not(ancestor::dictionary) and (ancestor::parameters) and not(*) and not(" + BuildXPathPartForSpecialAttributes() + ")]");

            if (selectedNodes == null)
            {
                return new List<XmlElement>();
            }

            return selectedNodes.Cast<XmlElement>().ToList();
        }

        protected string BuildXPathPartForSpecialAttributes()
        {
            return string.Join(" | ", AttributesToLookFor);
        }
    }
}
