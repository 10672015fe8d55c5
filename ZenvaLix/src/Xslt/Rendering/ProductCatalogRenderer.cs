/*
 * Builds a productCatalog XML element from a ProductCatalog, putting its index, id, name, a
 * localized display name and two display flags in attributes. The catalog's price group is
 * rendered by the injected price group renderer and appended as the element's only child.
 */
using System.Xml;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Xslt.Rendering
{
    public class ProductCatalogRenderer : XmlRenderer<ProductCatalog>
    {
        private readonly ILocalizationContext _localizationContext;
        private readonly IXmlRenderer<PriceGroup> _priceGroupRenderer;

        public ProductCatalogRenderer(ILocalizationContext localizationContext, IXmlRenderer<PriceGroup> priceGroupRenderer)
        {
            _localizationContext = localizationContext;
            _priceGroupRenderer = priceGroupRenderer;
        }

        public override XmlElement Render(XmlDocument document, ProductCatalog source, int index)
        {
            // The description is picked by the culture code the localization context reports at
            // render time.
            var productCatalogDescription = source.GetDescription(_localizationContext.CurrentCultureCode);
            var productCatalogsElement = document.CreateElement("productCatalog");

            productCatalogsElement.Attributes.Append(CreateAttribute(document, "index", index));
            productCatalogsElement.Attributes.Append(CreateAttribute(document, "id", source.ProductCatalogId));
            productCatalogsElement.Attributes.Append(CreateAttribute(document, "name", source.Name));
            // An empty or null localized DisplayName falls back to the catalog Name, so a culture
            // with no translation still shows the catalog's name.
            productCatalogsElement.Attributes.Append(CreateAttribute(document, "displayName", 
                !string.IsNullOrEmpty(productCatalogDescription.DisplayName) ? productCatalogDescription.DisplayName : source.Name));
            productCatalogsElement.Attributes.Append(CreateAttribute(document, "displayOnWebSite", source.DisplayOnWebSite));
            productCatalogsElement.Attributes.Append(CreateAttribute(document, "showPricesIncludingVat", source.ShowPricesIncludingVAT));

            // The price group is the single child here, so it is rendered with index 0.
            var priceGroupElement = _priceGroupRenderer.Render(document, source.PriceGroup, 0);

            productCatalogsElement.AppendChild(priceGroupElement);

            return productCatalogsElement;
        }
    }
}
