/*
 * Returns a bare, empty product element and ignores both the campaign item and the index; the
 * catalog context and tax service are only handed on to the AmountOffRenderer base.
 */
using System.Xml;
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Runtime;

namespace ZenvaLix.Xslt.Rendering
{
    public class SingleProductAwardRenderer : AmountOffRenderer<CampaignItem>
    {
        public SingleProductAwardRenderer(ICatalogContext catalogContext, ITaxService taxService)
            : base(catalogContext, taxService) { }

        public override XmlElement Render(XmlDocument document, CampaignItem source, int index)
        {
            return document.CreateElement("product");
        }
    }
}
