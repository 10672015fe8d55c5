/*
 * Builds a "product" XML element from a Product. It holds identity, localized description text,
 * flags, optional price and currency, and one attribute per non-deleted field property. A
 * non-variant product with variants gets a nested "variants" element, whose children come from
 * recursive calls to Render. Pricing needs the catalog given to the constructor, because its price
 * group decides whether price attributes appear.
 */
using System.Linq;
using System.Xml;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.EntitiesV2.Spike.Rendering
{
	public class ProductRenderer : XmlRenderer<Product>
	{
		private readonly ProductCatalog _catalog;
		private readonly PriceGroup _priceGroup;

		/// <summary>
		/// With this constructor _catalog and _priceGroup stay null, so Render writes no price or
		/// currency.
		/// </summary>
		public ProductRenderer() { }

		public ProductRenderer(ProductCatalog catalog)
		{
			_catalog = catalog;
			_priceGroup = catalog.PriceGroup;
		}

		public override XmlElement Render(XmlDocument document, Product source, int index)
		{
			var description = source.GetDescription(Globalization.CultureCode);

			// A variant with no description in the current culture uses its parent's description
			// instead.
			if (description == null && source.IsVariant && source.ParentProduct != null)
			{
				description = source.ParentProduct.GetDescription(Globalization.CultureCode);
			}

			var productElement = document.CreateElement("product");

			AddAttribute(document, productElement, "index", index);
			AddAttribute(document, productElement, "sku", source.Sku);
			AddAttribute(document, productElement, "displayName", description == null ? string.Empty : description.DisplayName);
			AddAttribute(document, productElement, "shortDescription", description == null ? string.Empty : description.ShortDescription);
			AddAttribute(document, productElement, "longDescription", description == null ? string.Empty : description.LongDescription);
			// A missing image id is written as 0.
			AddAttribute(document, productElement, "thumbnailImage", source.ThumbnailImageMediaId ?? 0);
			AddAttribute(document, productElement, "primaryImage", source.PrimaryImageMediaId ?? 0);
			AddAttribute(document, productElement, "allowOrdering", source.AllowOrdering);
			AddAttribute(document, productElement, "isVariant", source.IsVariant);
			AddAttribute(document, productElement, "displayOnSite", source.DisplayOnSite);

			// Variants always report false here, even if their own Variants collection were
			// non-empty.
			if (!source.IsVariant)
			{
				AddAttribute(document, productElement, "hasVariants", source.Variants.Count > 0);
			}
			else
			{
				AddAttribute(document, productElement, "hasVariants", false);
			}

			if (description != null && description.ProductDescriptionProperties != null)
			{
				// Each field property becomes an attribute named after its field. Fields flagged
				// Deleted are skipped.
				foreach (var property in description.ProductDescriptionProperties.Where(x => !x.ProductDefinitionField.Deleted))
				{
					AddAttribute(document, productElement, property.ProductDefinitionField.Name, property.Value);
				}
			}

			if (source.IsVariant)
			{
				AddAttribute(document, productElement, "variantSku", source.VariantSku);
			}

			if (_priceGroup != null)
			{
				var pricingService = ObjectFactory.Instance.Resolve<Catalog.IPricingService>();
				var taxService = ObjectFactory.Instance.Resolve<Catalog.ITaxService>();

				PriceGroupPrice price = pricingService.GetProductPrice(source, _catalog);
				// The price plus tax, when the catalog shows prices including VAT. For example, a
				// price of 100 with tax 25 gives 125, or 100 without VAT. A missing price gives a
				// null decimal, which ToString turns into an empty string.
				decimal? taxValue = price == null || !price.Price.HasValue ? null as decimal? : price.Price.Value + (_catalog.ShowPricesIncludingVAT ? taxService.CalculateTax(source, _priceGroup, price).Value : 0);

				AddAttribute(document, productElement, "price", taxValue.ToString());
				AddAttribute(document, productElement, "currency", _priceGroup.Currency.ISOCode);
			}

			if (!source.IsVariant && source.Variants.Count > 0)
			{
				var index2 = 0;
				var variantElement = document.CreateElement("variants");

				// Each variant is numbered from 0 inside the variants element. The recursion stops
				// after one level because a variant is not expanded again.
				foreach (var variant in source.Variants)
				{
					variantElement.AppendChild((Render(document, variant, index2++)));
				}

				productElement.AppendChild(variantElement);
			}

			// Product-level field properties follow the description properties, using the same
			// rule for skipping deleted fields.
			foreach (var property in source.ProductProperties.Where(x => !x.ProductDefinitionField.Deleted))
			{
				AddAttribute(document, productElement, property.ProductDefinitionField.Name, property.Value);
			}

			return productElement;
		}
	}
}
