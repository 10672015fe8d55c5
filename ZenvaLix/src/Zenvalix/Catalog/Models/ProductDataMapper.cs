/*
 * Builds a dynamic ExpandoObject view of a catalog product. MapProducts drives the flow: it tags
 * the item as a product or a variant, attaches a Meta block, then adds the built-in fields, each
 * paired with a fixed Guid, then the dynamic properties, and finally unit prices keyed by price
 * group name. Every step writes into the same expando. The order matters, because AddPrices reads
 * the Guid member that AddBuiltInProperties writes.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using ZenvaLix.Catalog.EntityMetadata;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Search.Definitions;
using ZenvaLix.SystemHttp.Mappers;

namespace ZenvaLix.Catalog.Models
{
    public class ProductDataMapper : EntityDataMapper
    {
        /// <summary>
        /// Replaces any existing Meta member on the entity. The entity must accept new members at
        /// runtime, as an ExpandoObject does, or the dynamic assignment throws. LegacyUrl stays
        /// null unless a caller passes one.
        /// </summary>
        public object AddMeta(object entity, EntityMetaBase item, string entityType, string legacyUrl = null)
        {
            ((dynamic)entity).Meta = new
            {
                Definition = new SelectableField{ Guid = item.Definition.Guid, Name = item.Definition.Name},
                Guid = item.Guid,
                CreatedBy = item.CreatedBy,
                CreatedOn = item.CreatedOn,
                ModifiedBy = item.ModifiedBy,
                ModifiedOn = item.ModifiedOn,
                Type = entityType,
                LegacyUrl = legacyUrl
            };
            return entity;
        }

        /// <summary>
        /// Each field becomes an object holding its value and a constant Guid. Guid itself is the
        /// exception: it is stored as a KeyValuePair whose Value is the product's own Guid, and
        /// AddPrices reads that Value to find the product's prices.
        /// </summary>
        public object AddBuiltInProperties(object product, ProductBase item)
        {
            ((dynamic)product).Sku = new { Value = item.Sku, Guid = new Guid("ab535a25-1570-44aa-a51c-3e67d9d0077b") };
            ((dynamic)product).VariantSku = new { Value = item.VariantSku, Guid = new Guid("f6ea1847-2a0b-42d0-8255-33970ac868e2") };
            ((dynamic)product).Name = new { Value = item.Name, Guid = new Guid("55186bed-95a1-4d23-bec7-e1de23f8d67a") };
            ((dynamic)product).DisplayName = new { Value = item.DisplayName, Guid = new Guid("b2d789d8-1f38-4752-83c7-528e74dbce5b") };
            ((dynamic)product).CreatedBy = new { Value = item.CreatedBy, Guid = new Guid("4cde8650-2221-43a9-8ea2-6545a802da8d") };
            ((dynamic)product).CreatedOn = new { Value = item.CreatedOn, Guid = new Guid("f85b428b-6604-47e1-8934-0eff4c560423") };
            ((dynamic)product).ModifiedBy = new { Value = item.ModifiedBy, Guid = new Guid("28e6357a-30ac-42f4-9d8c-696f8615f19d") };
            ((dynamic)product).ModifiedOn = new { Value = item.ModifiedOn, Guid = new Guid("a0d1733c-e472-4a6a-b905-bbecf2ea767b") };
            ((dynamic)product).Guid = new KeyValuePair<Guid, Guid>(new Guid("267c422b-a632-4d2c-9066-5d210c748178"), item.Guid);
            ((dynamic)product).DisplayOnWebsite = new { Value = item.DisplayOnWebsite, Guid = new Guid("5b51530a-c311-4e67-a0be-c79eba3f7b6c") };
            ((dynamic)product).SortOrder = new { Value = item.SortOrder, Guid = new Guid("7ff733f7-689e-416f-95f7-ec4dd179829b") };
            ((dynamic)product).LongDescription = new { Value = item.LongDescription, Guid = new Guid("97402a82-bd19-4dcd-a8f6-5c8e20a24b9d") };
            ((dynamic)product).ShortDescription = new { Value = item.ShortDescription, Guid = new Guid("f3cf5a7f-324c-4a71-ac18-1808993d41a5") };
            ((dynamic)product).PrimaryImage = new { Value = new[] { item.PrimaryImageId }.CompactStrings().ToArray(), MediaName = item.PrimaryImageName, MediaDownloadUrl = item.PrimaryImageUrl, Guid = new Guid("cccb90b7-1870-42a5-8d54-652e29f40f79") };
            ((dynamic)product).ThumbnailImage = new { Value = new[] { item.ThumbnailImageId }.CompactStrings().ToArray(), MediaName = item.ThumbnailImageName, MediaDownloadUrl = item.ThumbnailImageUrl, Guid = new Guid("f883cdb2-8b39-4f60-a0f7-93f30649a25b") };
            ((dynamic)product).Definition = new { Value = item.Definition.Name, Guids = new object[] { item.Definition.Guid }, Guid = new Guid("b2e32074-8c38-4159-8f8a-ff2151774603") };
            return product;
        }

        public ExpandoObject MapProducts(ProductBase product, IEnumerable<DynamicPropertyBase> dynamicProperties, ProductsUnitPriceQueryResult prices)
        {
            dynamic productData = new ExpandoObject();
            var mapper = new ProductDataMapper();

            // A null, empty or whitespace VariantSku such as "  " gives "product"; any other
            // value, such as "V-1", gives "productVariant".
            var productType = String.IsNullOrWhiteSpace(product.VariantSku)
                ? "product"
                : "productVariant";

            productData = (ExpandoObject) mapper.AddMeta(productData, product, productType);
            productData = (ExpandoObject) mapper.AddBuiltInProperties(productData, product);
            productData = mapper.AddProperties(productData, dynamicProperties);
            // Runs last because it looks up the product by the Guid member written above. A price
            // group whose name matches an earlier member replaces that member.
            productData = mapper.AddPrices(productData, prices) as ExpandoObject;

            return productData;
        }

        public IDictionary<string, object> AddPrices(object productData, ProductsUnitPriceQueryResult unitPrices)
        {
            // Grouping by ProductGuid makes the keys unique, so the SingleOrDefault below finds at
            // most one group and never sees duplicates.
            var resultSet = unitPrices.Items.GroupBy(x => x.ProductGuid).ToList();
	    
	    var productDataReflected = productData as IDictionary<string, object>;
            if (!(productData is IDictionary<string, object>))
            {
                return (dynamic)productData;
            }

            // The dynamic Guid.Value is the product's own Guid taken from the KeyValuePair. If no
            // price rows share it, the expando is returned unchanged.
            var unitPriceResult = resultSet.SingleOrDefault(x => x.Key == ((dynamic)productData).Guid.Value);

            if (unitPriceResult == null)
            {
                return productDataReflected;
            };

            foreach (var unitPrice in unitPriceResult)
            {
                // Each price row becomes a member named after its price group, holding the price,
                // the group Guid and the minimum quantity. When two rows share a group name, only
                // the later one remains.
                productDataReflected[unitPrice.PriceGroupName] = new { Value = unitPrice.UnitPrice, Guid = unitPrice.PriceGroupGuid, MinimumQuantity = unitPrice.MinimumQuantity };
            }
            return productDataReflected;
        }

    }
}
