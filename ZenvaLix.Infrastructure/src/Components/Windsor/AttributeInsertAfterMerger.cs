/*
 * Places a copy of a partial-component element directly after each full-component element that the
 * base class matched by text. Any comment that precedes the partial component goes just in front
 * of the copy. Nothing happens when the target has no parent.
 */
using System.Xml;

namespace ZenvaLix.Infrastructure.Components.Windsor 
{
    public class AttributeInsertAfterMerger: AbstractAttributeMerger
    {
        protected override string AttributeName
        {
            get { return "insert-after"; }
        }

        protected override void MergeOperation(XmlElement targetElement, XmlElement partialElement, XmlComment comment)
        {
            if (targetElement.ParentNode != null)
            {
                // The order of the following two lines is important!
                targetElement.ParentNode.InsertAfter(partialElement, targetElement);
                if (comment != null)
                {
                    // The comment is inserted after the target second, so it lands between the
                    // target and the partial element that was inserted first.
                    targetElement.ParentNode.InsertAfter(comment, targetElement);
                }
            }
        }
    }
}
