/*
 * Merges partial-component elements that carry an "insert" attribute into a full component. Each
 * such element, at any depth, is matched to a parent in the full component by its own parent's
 * element name. It is then deep-copied in as that parent's first or last child. The comment just
 * before the partial component, if any, is copied in front of each inserted element. Values other
 * than "first" or "last" throw.
 */
using System.Xml;
using Castle.Windsor.Configuration.Interpreters;

namespace ZenvaLix.Infrastructure.Components.Windsor 
{
    public class AttributeInsertMerger : IPartialComponentMerger
    {
        protected string AttributeName
        {
            get { return "insert"; }
        }

        public void Merge(XmlElement partialComponent, XmlElement fullComponent)
        {
            var components = partialComponent.SelectNodes(string.Format(".//*[@{0}]", AttributeName));
            if (components == null)
                return;

            foreach (XmlElement xmlPartialElement in components)
            {
                var value = xmlPartialElement.GetAttribute(AttributeName);

                // The match uses the element name only and takes the first such element in
                // document order anywhere under the full component. For example, a partial
                // `<items><item insert="last"/></items>` appends its copy to the first `items`
                // element found.
                var otherParent = FindMatchingParentElement(xmlPartialElement, fullComponent);
                // With no matching parent the element is skipped silently, and its attribute value
                // is not checked.
                if (otherParent != null)
                {
                    // The comment is taken from the partial component itself, not from the
                    // element. Every inserted element therefore gets a copy of the same comment.
                    var comment = partialComponent.PreviousSibling as XmlComment;

                    switch (value)
                    {
                        case "first":
                            InsertElementAsFirst(otherParent, comment, xmlPartialElement);
                            break;
                        case "last":
                            InsertElementAsLast(otherParent, comment, xmlPartialElement);
                            break;
                        default:
                            // The message places the attribute name in {1} and the offending value
                            // in {0}.
                            throw new ConfigurationProcessingException(
                                string.Format("partial-component with '{1}' attribute must have a value of either 'first' or 'last'. The value was '{0}'", value, AttributeName));
                    }
                }
            }
        }

        private static void InsertElementAsLast(XmlElement otherParent, XmlComment comment, XmlElement partialElement)
        {
            if (comment != null)
            {
                // Appending the comment before the element keeps the comment directly in front of
                // it.
                otherParent.AppendChild(comment.CloneNode(true));
            }
            otherParent.AppendChild(partialElement.CloneNode(true));
        }

        private static void InsertElementAsFirst(XmlElement otherParent, XmlComment comment, XmlElement partialElement)
        {
            var firstChild = otherParent.FirstChild;
            // InsertBefore needs an existing reference child, so an empty parent falls back to
            // appending.
            if (firstChild == null)
            {
                // The order of the following two lines is important!
                if (comment != null)
                {
                    otherParent.AppendChild(comment.CloneNode(true));
                }
                otherParent.AppendChild(partialElement.CloneNode(true));

                return;
            }

            if (comment != null)
            {
                // Both nodes are inserted before the original first child in turn, giving the
                // order comment, element, old first child.
                otherParent.InsertBefore(comment.CloneNode(true), firstChild);
            }

            otherParent.InsertBefore(partialElement.CloneNode(true), firstChild);
        }

        private XmlElement FindMatchingParentElement(XmlElement partialElement, XmlElement fullComponent)
        {
            var parent = partialElement.ParentNode as XmlElement;
            if (parent == null)
                return null;

            return fullComponent.SelectSingleNode(string.Format(".//{0}", parent.Name)) as XmlElement;
        }
    }
}
