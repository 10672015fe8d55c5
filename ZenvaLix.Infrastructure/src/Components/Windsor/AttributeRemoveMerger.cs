/*
 * Removes each full-component element that the base class matched by text. The element is not
 * deleted outright; it is replaced in place by an XML comment holding its own markup. The partial
 * component's preceding comment, if any, is placed just before that spot.
 */
using System.Xml;

namespace ZenvaLix.Infrastructure.Components.Windsor 
{
    public class AttributeRemoveMerger : AbstractAttributeMerger
    {
        protected override string AttributeName
        {
            get { return "remove"; }
        }

        protected override void MergeOperation(XmlElement targetElement, XmlElement partialElement, XmlComment comment)
        {
            // The order of the following two lines is important!
            if (comment != null && targetElement.ParentNode != null)
            {
                targetElement.ParentNode.InsertBefore(comment, targetElement);
            }
            if (targetElement.ParentNode != null)
            {
                // ReplaceChild swaps the target for a comment that contains its OuterXml. The
                // element drops out of the configuration but its markup stays readable in the
                // file.
                targetElement.ParentNode.ReplaceChild(targetElement.OwnerDocument.CreateComment(targetElement.OuterXml), targetElement);
            }
        }
    }
}
