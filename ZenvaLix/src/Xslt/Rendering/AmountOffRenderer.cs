/*
 * Turns catalog, marketing and order entities into XmlElements for XSLT rendering. Each class
 * derives from XmlRenderer<T> and overrides Render(document, source, index) to build one element,
 * with attributes and sometimes nested children. Most of them write the caller's index as an
 * attribute, so the output keeps its positional order. Composite renderers delegate: categories
 * recurse into child categories, products into variants, campaign items pass targets and awards to
 * whichever registered renderer accepts them, and properties go to an injected
 * IXmlRenderer<IProperty>. The amount-off award renderers share one tax helper, and
 * ProductRenderer writes prices only after SetContext has been called.
 */
using System;
using System.Linq;
using System.Xml;
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Extensions;
using ZenvaLix.Runtime;

namespace ZenvaLix.Xslt.Rendering
{
    /// <summary>
    /// Base for the amount-off award renderers. It holds the catalog context and tax service so
    /// each subclass can report an award's amount both with and without tax, using the same rule.
    /// </summary>
    public abstract class AmountOffRenderer<T>: XmlRenderer<T>
    {
      
        private readonly ICatalogContext _catalogContext;
        /// <summary>
        /// Protected rather than private, so subclasses can reach the tax service directly as well
        /// as through GetTax.
        /// </summary>
        protected ITaxService _taxService;

        protected AmountOffRenderer(ICatalogContext catalogContext, ITaxService taxService)
        {
            _catalogContext = catalogContext;
            _taxService = taxService;
        }
    
        /// <summary>
        /// Returns the tax on amountOff in the current price group's currency, but only when a
        /// current catalog exists and shows prices including VAT. Otherwise it returns zero, so
        /// callers can always add the result to the net amount. Example: amountOff 100 and the tax
        /// service returns 25 gives 125 for the tax-inclusive figure; with VAT display off, the
        /// result is 0 and both figures are 100.
        /// </summary>
        protected decimal GetTax(decimal amountOff)
        {
            var catalog = _catalogContext.CurrentCatalog;

            // With no current catalog there is no VAT display setting to honour, so the tax is
            // treated as zero.
            if (catalog != null && catalog.ShowPricesIncludingVAT)
            {
                // CurrentPriceGroup is dereferenced without a check, so a price group must be set
                // whenever the current catalog shows prices including VAT.
                var tax = _taxService.CalculateTax(_catalogContext.CurrentPriceGroup,
                    new Money(amountOff, _catalogContext.CurrentPriceGroup.Currency));

                return tax.Value;
            }

            return decimal.Zero;
        }
    }

    /// <summary>
    /// Extends the plain category element with the category's whole subtree, nested under
    /// childCategories elements.
    /// </summary>
    public class CategoryStructureRenderer : CategoryRenderer
    {
        public CategoryStructureRenderer(Infrastructure.Globalization.ILocalizationContext localizationContext, IXmlRenderer<IProperty> definitionRenderer)
            : base(localizationContext, definitionRenderer)
        {
        }

        public override XmlElement Render(XmlDocument document, Category source, int index)
        {
            // The base render supplies the category's attributes and its properties element; this
            // override only appends the children.
            XmlElement result = base.Render(document, source, index);

            // The counter restarts at zero for each category, so a child's index is its position
            // among its siblings, not in the whole tree.
            int childIndex = 0;
            XmlNode childCategories = CreateElement(document, "childCategories");
            // Render here resolves to this override, so each child gets its own childCategories
            // element and the recursion runs down to the leaves. A leaf still gets an empty
            // childCategories element. The recursion ends only if the category data contains no
            // cycle.
            foreach (Category childCategory in Category.GetForCategory(source))
            {
                childCategories.AppendChild(Render(document, childCategory, childIndex));
                childIndex++;
            }


            // Appended after the loop and even when the category has no children, so XSLT can rely
            // on the element being present.
            result.AppendChild(childCategories);

            return result;

        }
    }

    /// <summary>
    /// Writes the percentage under the attribute name amountOff, while the order-total and
    /// shipping-total percent renderers use percentOff. XSLT reading percentOffOrderLines must
    /// therefore look for amountOff.
    /// </summary>
    public class PercentOffOrderLinesAwardRenderer : XmlRenderer<PercentOffOrderLinesAward>
    {
        public override XmlElement Render(XmlDocument document, PercentOffOrderLinesAward source, int index)
        {
            XmlElement result = document.CreateElement("percentOffOrderLines");

            AddAttribute(document, result, "index", index);
            AddAttribute(document, result, "name", source.Name);
            AddAttribute(document, result, "amountOff", source.PercentOff.ToInvariantString());

            return result;
        }
    }

    /// <summary>
    /// Renders only the award's name and percentage. No tax handling applies, because the value is
    /// a percentage rather than an amount.
    /// </summary>
    public class PercentOffOrderTotalAwardRenderer : XmlRenderer<PercentOffOrderTotalAward>
    {
        public override XmlElement Render(XmlDocument document, PercentOffOrderTotalAward source, int index)
        {
            XmlElement result = document.CreateElement("percentOffOrderTotal");

            AddAttribute(document, result, "index", index);
            AddAttribute(document, result, "name", source.Name);
            AddAttribute(document, result, "percentOff", source.PercentOff.ToInvariantString());

            return result;
        }
    }

    /// <summary>
    /// Same shape as the order-total percent award, but under the element name
    /// percentOffShippingTotal.
    /// </summary>
    public class PercentOffShippingTotalAwardRenderer : XmlRenderer<PercentOffShippingTotalAward>
    {
        public override XmlElement Render(XmlDocument document, PercentOffShippingTotalAward source, int index)
        {
            XmlElement result = document.CreateElement("percentOffShippingTotal");

            AddAttribute(document, result, "index", index);
            AddAttribute(document, result, "name", source.Name);
            AddAttribute(document, result, "percentOff", source.PercentOff.ToInvariantString());

            return result;
        }
    }

    /// <summary>
    /// Builds attributes through CreateAttribute and Attributes.Append rather than AddAttribute.
    /// The VAT rate is written under the name taxRate.
    /// </summary>
    public class PriceGroupRenderer : XmlRenderer<PriceGroup>
    {
        public override XmlElement Render(XmlDocument document, PriceGroup source, int index)
        {
            XmlElement result = document.CreateElement("priceGroup");
            result.Attributes.Append(CreateAttribute(document, "index", index));
            result.Attributes.Append(CreateAttribute(document, "id", source.Id));
            result.Attributes.Append(CreateAttribute(document, "name", source.Name));
            result.Attributes.Append(CreateAttribute(document, "taxRate", source.VATRate.ToInvariantString()));
            // The currency is written by ISO code, so a price group must have a currency.
            result.Attributes.Append(CreateAttribute(document, "currency", source.Currency.ISOCode));

            return result;
        }
    }

    /// <summary>
    /// Names the element after the property's definition field. The element name therefore comes
    /// from data and must be a valid XML name, or XmlDocument.CreateElement throws.
    /// </summary>
    public class PropertyRenderer : XmlRenderer<IProperty>
    {
        public override XmlElement Render(XmlDocument document, IProperty source, int index)
        {
            XmlElement element = document.CreateElement(source.GetDefinitionField().Name);
            AddAttribute(document, element, "cultureCode", source.CultureCode);
            AddAttribute(document, element, "dataType", source.GetDefinitionField().DataType.TypeName);
            // Wrapping the value in a CDATA section means markup characters in it need no
            // escaping. GetValue must not return null here, because ToString is called on its
            // result.
            element.AppendChild(document.CreateCDataSection(source.GetValue().ToString()));
            return element;
        }
    }

    /// <summary>
    /// Renders a product with its localized description, optional prices, nested variants and
    /// definition-driven properties as attributes.
    /// </summary>
    public class ProductRenderer : XmlRenderer<ZenvaLix.EntitiesV2.Product>
    {
        /// <summary>
        /// Both this field and _priceGroup are set only by SetContext. Until SetContext runs,
        /// _priceGroup stays null and Render leaves out every price attribute.
        /// </summary>
        private ProductCatalog _catalog;
        readonly Infrastructure.Globalization.ILocalizationContext _localizationContext;
        private PriceGroup _priceGroup;

        public ProductRenderer(Infrastructure.Globalization.ILocalizationContext localizationContext)
        {
            _localizationContext = localizationContext;
        }

        /// <summary>
        /// Stores the catalog and caches its price group. It must be called before Render for
        /// prices to appear, and it dereferences catalog, so catalog must not be null.
        /// </summary>
        public void SetContext(ProductCatalog catalog)
        {
            _catalog = catalog;
            _priceGroup = catalog.PriceGroup;
        }

        public override System.Xml.XmlElement Render(System.Xml.XmlDocument document, ZenvaLix.EntitiesV2.Product source, int index)
        {
            // Looks the description up in the current culture. A variant without its own
            // description borrows its parent product's description.
            var description = source.GetDescription(_localizationContext.CurrentCultureCode);
            if (description == null && source.IsVariant && source.ParentProduct != null)
            {
                description = source.ParentProduct.GetDescription(_localizationContext.CurrentCultureCode);
            }

            XmlElement element = document.CreateElement("product");
            AddAttribute(document, element, "index", index);
            AddAttribute(document, element, "id", source.ProductId);
            AddAttribute(document, element, "sku", source.Sku);
            // The display name falls back to the product's Name when there is no description or
            // its display name is empty.
            AddAttribute(document, element, "displayName",
                description == null || string.IsNullOrEmpty(description.DisplayName) ? source.Name : description.DisplayName); // Fallback to products Name field.
            AddAttribute(document, element, "shortDescription", description == null ? String.Empty : description.ShortDescription);
            AddAttribute(document, element, "longDescription", description == null ? String.Empty : description.LongDescription);
            // "-1" stands in for a missing media id for both images.
            AddAttribute(document, element, "thumbnailImage", source.ThumbnailImageMediaId ?? "-1");
            AddAttribute(document, element, "primaryImage", source.PrimaryImageMediaId ?? "-1");
            AddAttribute(document, element, "allowOrdering", source.AllowOrdering);
            AddAttribute(document, element, "isVariant", source.IsVariant);
            AddAttribute(document, element, "displayOnSite", source.DisplayOnSite);
            AddAttribute(document, element, "rating", source.Rating.ToInvariantString());
            
            // A main product reports whether it has variants and names its definition, or gives an
            // empty string if it has none. A variant always reports hasVariants false and carries
            // its variant SKU instead.
            if (!source.IsVariant)
            {
                AddAttribute(document, element, "hasVariants", (source.Variants.Count > 0));
                AddAttribute(document, element, "definition", source.ProductDefinition != null ? source.ProductDefinition.Name : "");
            }
            else
            {
                AddAttribute(document, element, "hasVariants", false);
                AddAttribute(document, element, "variantSku", source.VariantSku);
            }
            
            if (null != description)
            {

                // Each description property becomes an attribute named after its definition field,
                // skipping fields marked deleted. These names come from data and must be valid XML
                // attribute names.
                if (description.ProductDescriptionProperties !=null)
                {
                    foreach (var descriptionProperty in description.ProductDescriptionProperties.Where(x => !x.ProductDefinitionField.Deleted))
                    {
                        AddAttribute(document, element, descriptionProperty.ProductDefinitionField.Name, descriptionProperty.Value);
                    }
                }
            }

            // Prices are computed only when SetContext supplied a price group. The pricing and tax
            // services are resolved from ObjectFactory on every call rather than injected.
            if (_priceGroup != null)
            {
                // calculate and include prices
                var pricingService = Infrastructure.ObjectFactory.Instance.Resolve<IPricingService>();
                var taxService = Infrastructure.ObjectFactory.Instance.Resolve<ITaxService>();
                // Reads the price group through _catalog again instead of using the cached
                // _priceGroup.
                var productPrice = pricingService.GetProductPrice(source, _catalog.PriceGroup);
                
                // The tax stays null when the product has no price, and every price attribute
                // below checks productPrice before reading it.
                var taxForProduct = productPrice != null ? taxService.CalculateTax(source, _catalog.PriceGroup, productPrice) : null;

                // When the catalog shows VAT, price is the net price plus tax; otherwise it is the
                // net price alone. Example: net 80 with tax 20 gives price 100 with VAT display on
                // and 80 with it off, while tax 20 and priceExclTax 80 are written either way.
                // With no price, all four attributes are empty strings.
                AddAttribute(document, element, "price", productPrice != null ? (productPrice.Value + (_catalog.ShowPricesIncludingVAT ? taxForProduct.Value : 0)).ToInvariantString() : "");
                // The currency is empty unless a price exists and it carries a currency.
                AddAttribute(document, element, "currency",
                             productPrice != null && _catalog.PriceGroup != null && productPrice.Currency != null
                                 ? productPrice.Currency.ISOCode
                                 : "");
                AddAttribute(document, element, "tax", taxForProduct != null ? taxForProduct.Value.ToInvariantString() : "");
                AddAttribute(document, element, "priceExclTax", productPrice != null ? productPrice.Value.ToInvariantString() : "");

            }

            // Variants are rendered by this same method and nested under a variants element,
            // indexed by their position among the variants. A variant never enters this block
            // because IsVariant is true for it, so the nesting is one level deep. Each variant
            // gets its own price lookup.
            if (!source.IsVariant && source.Variants.Count > 0)
            {
                int variantIndex = 0;

                XmlElement variants = document.CreateElement("variants");

                foreach (ZenvaLix.EntitiesV2.Product variant in source.Variants)
                {
                    // The post-increment gives the first variant index 0.
                    variants.AppendChild(Render(document, variant, variantIndex++));
                }

                element.AppendChild(variants);
            }


            // Product properties from non-deleted definition fields are added as attributes after
            // the child elements. Their names, like the description properties, come from data.
            foreach (ProductProperty productProperty in source.ProductProperties.Where(x => !x.ProductDefinitionField.Deleted))
            {
                AddAttribute(document, element, productProperty.ProductDefinitionField.Name, productProperty.Value);
            }

            return element;
        }
    }

    /// <summary>
    /// Copies the address fields one to one into attributes. Country is dereferenced, so the
    /// address must have one.
    /// </summary>
    public class AddressRenderer : XmlRenderer<IAddress>
    {
        public override XmlElement Render(XmlDocument document, IAddress source, int index)
        {
            XmlElement element = document.CreateElement("address");
            AddAttribute(document, element, "index", index);
            AddAttribute(document, element, "addressId", source.AddressId);
            AddAttribute(document, element, "addressName", source.AddressName);
            AddAttribute(document, element, "index", index);
            AddAttribute(document, element, "firstName", source.FirstName);
            AddAttribute(document, element, "lastName", source.LastName);
            AddAttribute(document, element, "emailAddress", source.EmailAddress);
            AddAttribute(document, element, "phoneNumber", source.PhoneNumber);
            AddAttribute(document, element, "mobilePhoneNumber", source.MobilePhoneNumber);
            AddAttribute(document, element, "company", source.CompanyName);
            AddAttribute(document, element, "line1", source.Line1);
            AddAttribute(document, element, "line2", source.Line2);
            AddAttribute(document, element, "postalCode", source.PostalCode);
            AddAttribute(document, element, "city", source.City);
            AddAttribute(document, element, "state", source.State);
            AddAttribute(document, element, "country", source.Country.Name);
            AddAttribute(document, element, "attention", source.Attention);

            return element;
        }
    }

    /// <summary>
    /// amountOff is written tax-inclusive through GetTax when the catalog shows VAT, and
    /// amountOffExclTax is always the raw award amount.
    /// </summary>
    public class AmountOffOrderLinesAwardRenderer : AmountOffRenderer<AmountOffOrderLinesAward>
    {
        public AmountOffOrderLinesAwardRenderer(ICatalogContext catalogContext, ITaxService taxService)
            : base(catalogContext, taxService)
        {
        }

        public override XmlElement Render(XmlDocument document, AmountOffOrderLinesAward source, int index)
        {
            XmlElement result = document.CreateElement("amountOffOrderLines");
        
            AddAttribute(document, result, "index", index);
            AddAttribute(document, result, "name", source.Name);
            AddAttribute(document, result, "amountOff", (source.AmountOff + GetTax(source.AmountOff)).ToInvariantString());
            AddAttribute(document, result, "amountOffExclTax", source.AmountOff.ToInvariantString());

            return result;
        }
    }

    /// <summary>
    /// Same output shape as the order-lines amount award, under the element name
    /// amountOffOrderTotal.
    /// </summary>
    public class AmountOffOrderTotalAwardRenderer : AmountOffRenderer<AmountOffOrderTotalAward>
    {
      

        public AmountOffOrderTotalAwardRenderer(ICatalogContext catalogContext, ITaxService taxService)
            : base(catalogContext, taxService)
        {
        }

        public override XmlElement Render(XmlDocument document, AmountOffOrderTotalAward source, int index)
        {
            XmlElement result = document.CreateElement("amountOffOrderTotal");

            AddAttribute(document, result, "index", index);
            AddAttribute(document, result, "name", source.Name);
            AddAttribute(document, result, "amountOff", (source.AmountOff + GetTax(source.AmountOff)).ToInvariantString());
            AddAttribute(document, result, "amountOffExclTax", source.AmountOff.ToInvariantString());

            return result;
        }
    }

    /// <summary>
    /// Same output shape as the other amount-off awards, for a per-unit amount, under the element
    /// name amountOffUnit.
    /// </summary>
    public class AmountOffUnitAwardRenderer : AmountOffRenderer<AmountOffUnitAward>
    {
        public AmountOffUnitAwardRenderer(ICatalogContext catalogContext, ITaxService taxService)
            : base(catalogContext, taxService)
        {
        }

        public override XmlElement Render(XmlDocument document, AmountOffUnitAward source, int index)
        {
            // The amount is read once and used for both the tax-inclusive and the net attribute.
            var amountOff = source.AmountOff;
            XmlElement result = document.CreateElement("amountOffUnit");

            AddAttribute(document, result, "index", index);
            AddAttribute(document, result, "name", source.Name);

            AddAttribute(document, result, "amountOff", (amountOff + GetTax(amountOff)).ToInvariantString());
            AddAttribute(document, result, "amountOffExclTax", amountOff.ToInvariantString());

            return result;       
        }
    }

    /// <summary>
    /// Renders one category with its parent reference, localized texts and the properties that fit
    /// the current culture. Child categories are not rendered here.
    /// </summary>
    public class CategoryRenderer : XmlRenderer<Category>
    {
        readonly Infrastructure.Globalization.ILocalizationContext _localizationContext;
    
        private IXmlRenderer<IProperty> DefinitionRenderer { get; set; }

        public CategoryRenderer(Infrastructure.Globalization.ILocalizationContext localizationContext, IXmlRenderer<IProperty> definitionRenderer)
        {
            _localizationContext = localizationContext;
            DefinitionRenderer = definitionRenderer;
        }
    
        public override XmlElement Render(XmlDocument document, Category source, int index)
        {
            Category parentCategory = source.ParentCategory;

            XmlElement element = document.CreateElement("category");
            // A description for the current culture is required, because its DisplayName and
            // Description are read below without a null check.
            CategoryDescription description = source.GetDescription(_localizationContext.CurrentCultureCode);

            // Uses an AddAttribute overload that returns the attribute for appending, so each
            // value is formatted to a string here first. displayOnSite comes from bool.ToString,
            // which yields True or False.
            element.Attributes.Append(AddAttribute(document, "index", index.ToString()));
            element.Attributes.Append(AddAttribute(document, "id", source.CategoryId.ToString()));
            // Both parent attributes are empty strings for a root category.
            element.Attributes.Append(AddAttribute(document, "parentCategoryId", parentCategory != null ? parentCategory.CategoryId.ToString() : ""));
            element.Attributes.Append(AddAttribute(document, "parentCategoryName", parentCategory != null ? parentCategory.Name : ""));
            element.Attributes.Append(AddAttribute(document, "name", source.Name));
            element.Attributes.Append(AddAttribute(document, "displayName", string.IsNullOrEmpty(description.DisplayName) ? source.Name : description.DisplayName));
            element.Attributes.Append(AddAttribute(document, "displayOnSite", source.DisplayOnSite.ToString()));
            element.Attributes.Append(AddAttribute(document, "description", description.Description));
            element.Attributes.Append(AddAttribute(document, "image", source.ImageMediaId ?? "-1"));
            // GetDefinition must not return null, since its Name is read directly.
            element.Attributes.Append(AddAttribute(document, "definition", source.GetDefinition().Name));

            int propertyIdx = 0;

            XmlElement propertiesElement = document.CreateElement("properties");

            // Keeps properties with no culture code plus those matching the current culture. The
            // index counts only the kept properties. Example: properties with cultures "", "en-US"
            // and "da-DK" under current culture "en-US" render the first two, with indexes 0 and
            // 1.
            foreach (IProperty p in source.GetProperties().Where(x => string.IsNullOrEmpty(x.CultureCode) || x.CultureCode == _localizationContext.CurrentCultureCode))
            {
                propertiesElement.AppendChild(DefinitionRenderer.Render(document, p, propertyIdx++));
            }

            element.AppendChild(propertiesElement);

            return element;
        }
    }

    /// <summary>
    /// Renders a campaign item as its name plus three child lists: apply targets, awards and
    /// culture-filtered properties.
    /// </summary>
    public class CampaignItemRenderer : XmlRenderer<CampaignItem>
    {
        private ZenvaLix.Infrastructure.Globalization.ILocalizationContext LocalizationContext { get; set; }

        /// <summary>
        /// A heterogeneous renderer list, chosen per object through CanRender, because targets and
        /// awards come in several concrete types.
        /// </summary>
        private System.Collections.Generic.IList<ZenvaLix.Xslt.Rendering.IXmlRenderer> Renderers { get; set; }
   
        private ZenvaLix.Marketing.Targets.TargetResolvers.ITargetAggregator TargetAggregator { get; set; }

        private ZenvaLix.Marketing.Awards.AwardResolvers.IAwardAggregator AwardAggregator { get; set; }

        private IXmlRenderer<IProperty> DefinitionRenderer { get; set; }
    
        public CampaignItemRenderer(ZenvaLix.Infrastructure.Globalization.ILocalizationContext localizationContext, System.Collections.Generic.IList<IXmlRenderer> renderers, ZenvaLix.Marketing.Targets.TargetResolvers.ITargetAggregator targetAggregator, ZenvaLix.Marketing.Awards.AwardResolvers.IAwardAggregator awardAggregator, IXmlRenderer<IProperty> definitionRenderer)
        {
            LocalizationContext = localizationContext;
            Renderers = renderers;
            TargetAggregator = targetAggregator;
            AwardAggregator = awardAggregator;
            DefinitionRenderer = definitionRenderer;
        }
    
        public override XmlElement Render(XmlDocument document, CampaignItem source, int index)
        {
            XmlElement element = document.CreateElement("campaignItem");
            AddAttribute(document, element, "name", source.Name);
        
            int i = 0;
            XmlElement elementApplyTargets = document.CreateElement("applyTargets");
            // Each target is offered to every registered renderer, and each renderer that accepts
            // it adds an element. A target accepted by two renderers therefore appears twice, and
            // one accepted by none is silently left out. The index i is shared across all targets
            // and advances only per emitted element. Example: targets A, B and C with B unmatched
            // gives A index 0 and C index 1.
            foreach (var target in TargetAggregator.GetApplyTargets(source))
            {       
                foreach (var renderer in Renderers)
                {
                    if (renderer.CanRender(target))
                    {
                        elementApplyTargets.AppendChild(renderer.Render(document, target, i++));
                    }
                }
            }
            element.AppendChild(elementApplyTargets);
        
            int j = 0;
            XmlElement elementAwards = document.CreateElement("awards");
            // Awards are dispatched the same way, with their own counter j starting at zero.
            foreach (var award in AwardAggregator.GetAwards(source))
            {
                foreach (var renderer in Renderers)
                {
                    if (renderer.CanRender(award))
                    {
                        elementAwards.AppendChild(renderer.Render(document, award, j++));
                    }
                }
            }
            element.AppendChild(elementAwards);

            int propertyIndex = 0;
            XmlElement propertiesElement = document.CreateElement("properties");
            // Uses the same culture filter as CategoryRenderer, with the index counting only the
            // kept properties.
            foreach (var p in source.GetProperties().Where(x => string.IsNullOrEmpty(x.CultureCode) || x.CultureCode == LocalizationContext.CurrentCultureCode))
            {
                propertiesElement.AppendChild(DefinitionRenderer.Render(document, p, propertyIndex++));
            }

            element.AppendChild(propertiesElement);

            return element;
        }
    }

    /// <summary>
    /// Renders a category target, which carries only a category name, by looking up the matching
    /// category for its display name.
    /// </summary>
    public class CategoryTargetRenderer : XmlRenderer<CategoryTarget>
    {
        readonly Infrastructure.Globalization.ILocalizationContext _localizationContext;

        public CategoryTargetRenderer(Infrastructure.Globalization.ILocalizationContext localizationContext)
        {
            _localizationContext = localizationContext;
        }

        public override XmlElement Render(XmlDocument document, CategoryTarget source, int index)
        {
            // We need to lookup the other stuff, because we only have the name here, we need rest.
            Category category = Category.SingleOrDefault(x => x.Name == source.Name && !x.Deleted && x.ProductCatalog == SiteContext.Current.CatalogContext.CurrentCatalog);
            // The display name is empty when no category matches. When one does match, it must
            // have a description for the current culture.
            string displayName = category != null ? category.GetDescription(_localizationContext.CurrentCultureCode).DisplayName : "";

            var element = document.CreateElement("category");
            AddAttribute(document, element, "index", index);
            AddAttribute(document, element, "name", source.Name);
            AddAttribute(document, element, "displayName", displayName);

            return element;
        }
    }

    /// <summary>
    /// Renders the minimum order amount a campaign target requires.
    /// </summary>
    public class OrderAmountTargetRenderer : XmlRenderer<OrderAmountTarget>
    {
        public override XmlElement Render(XmlDocument document, OrderAmountTarget source, int index)
        {
            XmlElement result = document.CreateElement("orderAmount");

            AddAttribute(document, result, "index", index);
            AddAttribute(document, result, "minAmount", source.MinAmount.ToInvariantString());

            return result;
        }
    }

    /// <summary>
    /// Writes the discount's total amount off under amountOff, together with the names of the
    /// campaign and campaign item it came from.
    /// </summary>
    public class DiscountRenderer : XmlRenderer<Discount>
    {
        public override XmlElement Render(XmlDocument document, Discount source, int index)
        {
            XmlElement result = document.CreateElement("discount");

            AddAttribute(document, result, "index", index);
            AddAttribute(document, result, "campaignName", source.CampaignName);
            AddAttribute(document, result, "campaignItemName", source.CampaignItemName);
            AddAttribute(document, result, "description", source.Description);
            AddAttribute(document, result, "amountOff", source.AmountOffTotal.ToInvariantString());

            return result;
        }
    }

    /// <summary>
    /// A catalog-group target carries only a name, and only that name and the index are written.
    /// </summary>
    public class ProductCatalogGroupTargetRenderer : XmlRenderer<ProductCatalogGroupTarget>
    {
        public override XmlElement Render(XmlDocument document, ProductCatalogGroupTarget source, int index)
        {
            XmlElement result = document.CreateElement("productCatalogGroup");

            AddAttribute(document, result, "index", index);
            AddAttribute(document, result, "name", source.Name);

            return result;
        }
    }

    /// <summary>
    /// Resolves the target's catalog by name within the current catalog group, skipping deleted
    /// catalogs, to obtain its localized display name. The display name is empty when nothing
    /// matches.
    /// </summary>
    public class ProductCatalogTargetRenderer : XmlRenderer<ProductCatalogTarget>
    {
        readonly Infrastructure.Globalization.ILocalizationContext _localizationContext;

        public ProductCatalogTargetRenderer(Infrastructure.Globalization.ILocalizationContext localizationContext)
        {
            _localizationContext = localizationContext;
        }

        public override XmlElement Render(XmlDocument document, ProductCatalogTarget source, int index)
        {

            // We need to lookup the other stuff, because we only have the name here, we need rest.
            ProductCatalog productCatalog = ProductCatalog.SingleOrDefault(x => x.Name == source.Name && x.ProductCatalogGroup == SiteContext.Current.CatalogContext.CurrentCatalogGroup && !x.Deleted);
            string displayName = productCatalog != null ? productCatalog.GetDescription(_localizationContext.CurrentCultureCode).DisplayName : "";

            XmlElement result = document.CreateElement("productCatalog");

            AddAttribute(document, result, "index", index);
            AddAttribute(document, result, "name", source.Name);
            AddAttribute(document, result, "displayName", displayName);

            return result;

        }
    }

    public class ProductTargetRenderer : XmlRenderer<ProductTarget>
    {
        public ProductTargetRenderer(Infrastructure.Globalization.ILocalizationContext localizationContext, ZenvaLix.EntitiesV2.IRepository<ZenvaLix.EntitiesV2.Product> productRepository)
        {

        }

        /// <summary>
        /// Ignores the target and the index and returns an empty product element.
        /// </summary>
        public override XmlElement Render(XmlDocument document, ProductTarget source, int index)
        {
            // We don't want to include all the information we have about the product here..
            return document.CreateElement("product");
        }
    }

    /// <summary>
    /// Copies the relation type's description, name and id into attributes.
    /// </summary>
    public class ProductRelationTypeRenderer : XmlRenderer<ProductRelationType>
    {
        public override XmlElement Render(XmlDocument document, ProductRelationType source, int index)
        {
            XmlElement result = document.CreateElement("productRelationType");
            
            AddAttribute(document, result, "index", index);
            AddAttribute(document, result, "description", source.Description);
            AddAttribute(document, result, "name", source.Name);
            AddAttribute(document, result, "productRelationTypeId", source.ProductRelationTypeId);
            
            return result;
        }
    }

    /// <summary>
    /// Renders a review comment with its metadata and, when present, its customer as a nested
    /// element produced by the injected customer renderer.
    /// </summary>
    public class ProductReviewCommentRenderer : XmlRenderer<ProductReviewComment>
    {
        readonly IXmlRenderer<Customer> _customerRenderer;

        public ProductReviewCommentRenderer(IXmlRenderer<Customer> customerRenderer)
        {
            _customerRenderer = customerRenderer;
        }

        public override XmlElement Render(XmlDocument document, ProductReviewComment source, int index)
        {
            XmlElement result = document.CreateElement("comment");
            AddAttribute(document, result, "index", index);
            AddAttribute(document, result, "id", source.ProductReviewCommentId);
            AddAttribute(document, result, "createdOn", source.CreatedOn);
            AddAttribute(document, result, "modifiedOn", source.ModifiedOn);
            AddAttribute(document, result, "modifiedBy", source.ModifiedBy);
            AddAttribute(document, result, "cultureCode", source.CultureCode);
            AddAttribute(document, result, "helpful", source.Helpful);
            AddAttribute(document, result, "unhelpful", source.Unhelpful);
            AddAttribute(document, result, "ip", source.Ip);
            // ProductReviewStatus is dereferenced, so every comment must have a status.
            AddAttribute(document, result, "status", source.ProductReviewStatus.Name);
            AddAttribute(document, result, "commentText", source.Comment);

            if (source.Customer != null)
            {
                // The customer is always rendered at index 0, since a comment has at most one
                // customer. Comments without a customer simply get no child element.
                result.AppendChild(_customerRenderer.Render(document, source.Customer, 0));
            }

            return result;
        }
    }
}
