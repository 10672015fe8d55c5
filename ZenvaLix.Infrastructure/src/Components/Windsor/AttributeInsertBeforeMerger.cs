/*
 * Places a copy of a partial-component element directly before each matched full-component
 * element. The partial component's preceding comment, if any, goes immediately ahead of the copy.
 */
using System.Xml;

namespace ZenvaLix.Infrastructure.Components.Windsor 
{
    public class AttributeInsertBeforeMerger : AbstractAttributeMerger
    {
        protected override string AttributeName
        {
            get { return "insert-before"; }
        }

        protected override void MergeOperation(XmlElement targetElement, XmlElement partialElement, XmlComment comment)
        {
            if (targetElement.ParentNode != null)
            {
                if (comment != null)
                {
                    // The comment goes in first, so the partial element inserted next before the
                    // target ends up between the comment and the target.
                    targetElement.ParentNode.InsertBefore(comment, targetElement);
                }
                targetElement.ParentNode.InsertBefore(partialElement, targetElement);
            }
        }
    }
}
