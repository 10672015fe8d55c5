/*
 * Renders a VoucherTarget as a voucherCode element whose name attribute holds the target's Name,
 * alongside the position index given by the caller.
 */
using System.Xml;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Xslt.Rendering
{
    public class VoucherTargetRenderer : XmlRenderer<VoucherTarget>
    {
        public override XmlElement Render(XmlDocument document, VoucherTarget source, int index)
        {
            string target = source.Name;

            XmlElement voucherCodeElement = document.CreateElement("voucherCode");

            AddAttribute(document, voucherCodeElement, "index", index);
            AddAttribute(document, voucherCodeElement, "name", target);

            return voucherCodeElement;
        }
    }
}
