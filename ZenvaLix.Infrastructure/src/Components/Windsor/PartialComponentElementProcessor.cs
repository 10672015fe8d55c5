/*
 * Windsor processor for "partial-component" elements that accepts only those carrying an "id"
 * attribute and leaves accepted nodes unchanged.
 */
using System;
using System.Xml;
using Castle.Core;
using Castle.Windsor.Configuration.Interpreters.XmlProcessor;
using Castle.Windsor.Configuration.Interpreters.XmlProcessor.ElementProcessors;

namespace ZenvaLix.Infrastructure.Components.Windsor
{
    public class PartialComponentElementProcessor : AbstractXmlNodeProcessor
    {
        public override string Name
        {
            get { return "partial-component"; }
        }

        public override bool Accept(XmlNode node)
        {
            if (node == null) { throw new ArgumentNullException("node"); }
            // Elements without an id are rejected here and so are not handled by this processor.
            return node.Attributes != null && node.Attributes.GetNamedItem("id") != null && base.Accept(node);
        }

        public override void Process(IXmlProcessorNodeList nodeList, IXmlProcessorEngine engine)
        {
        }
    }
}
