/*
 * Builds dynamic response objects for catalog products by setting members on the dynamic passed in
 * and returning that same object. AddMeta attaches a Meta object holding the definition, identity
 * and audit fields, the entity type and an optional legacy URL. AddBuiltInProperties sets each
 * built-in product field as an object that pairs its value with a fixed field Guid. The overloads
 * taking ProductBuiltInPropertiesQueryResult convert it through ToProductBase and delegate, so
 * both input shapes yield the same output.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.SystemHttp.Mappers;

namespace ZenvaLix.Catalog.Models
{
    public class ProductDataMapper : EntityDataMapper
    {
        /// <summary>
        /// The entity must accept new members at runtime, since Meta is assigned on it;
        /// item.Definition must be non-null because its Guid and Name are read directly.
        /// </summary>
        public dynamic AddMeta(dynamic entity, EntityMetaBase item, string entityType, string legacyUrl = null)
        {
            // Anonymous member names come from the source members, so Guid and CreatedBy keep
            // their casing while entityType and legacyUrl stay lowercase; when legacyUrl is
            // omitted it is still present with a null value.
            entity.Meta = new
            {
                Definition = new SelectableField
                {
                    Guid = item.Definition.Guid,
                    Name = item.Definition.Name
                },
                item.Guid,
                item.CreatedBy,
                item.CreatedOn,
                item.ModifiedBy,
                item.ModifiedOn,
                entityType = entityType,
                legacyUrl
            };

            return entity;
        }

        public dynamic AddBuiltInProperties(dynamic product, ProductBase item)
        {
            // Every built-in property follows one shape, { Value, FieldGuid }, where FieldGuid is
            // a constant parsed from its literal on each call and identifies which field the value
            // belongs to.
            product.Sku = new { Value = item.Sku, FieldGuid = new Guid("AB535A25-1570-44AA-A51C-3E67D9D0077B") };
            product.VariantSku = new { Value = item.VariantSku, FieldGuid = new Guid("F6EA1847-2A0B-42D0-8255-33970AC868E2") };
            product.Name = new { Value = item.Name, FieldGuid = new Guid("55186BED-95A1-4D23-BEC7-E1DE23F8D67A") };
            product.DisplayName = new { Value = item.DisplayName, FieldGuid = new Guid("B2D789D8-1F38-4752-83C7-528E74DBCE5B") };
            // The audit and identity values are read through the EntityMetaBase view of the item.
            product.CreatedBy = new { Value = ((EntityMetaBase)item).CreatedBy, FieldGuid = new Guid("4CDE8650-2221-43A9-8EA2-6545A802DA8D") };
            product.CreatedOn = new { Value = ((EntityMetaBase)item).CreatedOn, FieldGuid = new Guid("F85B428B-6604-47E1-8934-0EFF4C560423") };
            product.ModifiedBy = new { Value = ((EntityMetaBase)item).ModifiedBy, FieldGuid = new Guid("28E6357A-30AC-42F4-9D8C-696F8615F19D") };
            product.ModifiedOn = new { Value = ((EntityMetaBase)item).ModifiedOn, FieldGuid = new Guid("A0D1733C-E472-4A6A-B905-BBECF2EA767B") };
            product.Guid = new { Value = ((EntityMetaBase)item).Guid, FieldGuid = new Guid("267C422B-A632-4D2C-9066-5D210C748178") };
            product.DisplayOnWebsite = new { Value = item.DisplayOnWebsite, FieldGuid = new Guid("5B51530A-C311-4E67-A0BE-C79EBA3F7B6C") };
            product.SortOrder = new { Value = item.SortOrder, FieldGuid = new Guid("7FF733F7-689E-416F-95F7-EC4DD179829B") };
            product.LongDescription = new { Value = item.LongDescription, FieldGuid = new Guid("97402A82-BD19-4DCD-A8F6-5C8E20A24B9D") };
            product.ShortDescription = new { Value = item.ShortDescription, FieldGuid = new Guid("F3CF5A7F-324C-4A71-AC18-1808993D41A5") };
            // The single image id is wrapped in a one-element array and passed through
            // CompactStrings, so Value is an array rather than a string; Name and Url sit beside
            // it.
            product.PrimaryImage = new
            {
                Value = new[] {item.PrimaryImageId}.CompactStrings().ToArray(),
                Name = item.PrimaryImageName,
                Url = item.PrimaryImageUrl,
                FieldGuid = new Guid("CCCB90B7-1870-42A5-8D54-652E29F40F79")
            };
            product.ThumbnailImage = new
            {
                Value = new[] {item.ThumbnailImageId}.CompactStrings().ToArray(),
                Name = item.ThumbnailImageName,
                Url = item.ThumbnailImageUrl,
                FieldGuid = new Guid("F883CDB2-8B39-4F60-A0F7-93F30649A25B")
            };

            // The definition name is the Value and its Guid is carried in Arguments; like AddMeta,
            // this dereferences Definition and needs it non-null.
            product.Definition = new
            {
                Value = ((EntityMetaBase)item).Definition.Name,
                Arguments = new object[] {((EntityMetaBase)item).Definition.Guid},
                FieldGuid = new Guid("B2E32074-8C38-4159-8F8A-FF2151774603")
            };
            return product;
        }

        /// <summary>
        /// The single product read by the built-in properties query carries the same fields as
        /// ProductBase, with its definition in a nested type; it is mapped like a ProductBase.
        /// </summary>
        public dynamic AddMeta(dynamic entity, ProductBuiltInPropertiesQueryResult item, string entityType, string legacyUrl = null)
        {
            // ToProductBase maps a null Definition to null, which the ProductBase overload then
            // dereferences, so the query result needs a definition here too.
            return AddMeta(entity, ToProductBase(item), entityType, legacyUrl);
        }

        public dynamic AddBuiltInProperties(dynamic product, ProductBuiltInPropertiesQueryResult item)
        {
            return AddBuiltInProperties(product, ToProductBase(item));
        }

        /// <summary>
        /// Copies every field one-to-one into a new ProductBase and rebuilds the nested definition
        /// as a SelectableField with the same Guid and Name.
        /// </summary>
        private static ProductBase ToProductBase(ProductBuiltInPropertiesQueryResult item)
        {
            return new ProductBase
            {
                Guid = item.Guid,
                CreatedBy = item.CreatedBy,
                CreatedOn = item.CreatedOn,
                ModifiedBy = item.ModifiedBy,
                ModifiedOn = item.ModifiedOn,
                Definition = item.Definition == null ? null : new SelectableField { Guid = item.Definition.Guid, Name = item.Definition.Name },
                ProductId = item.ProductId,
                Sku = item.Sku,
                VariantSku = item.VariantSku,
                Name = item.Name,
                DisplayName = item.DisplayName,
                ShortDescription = item.ShortDescription,
                LongDescription = item.LongDescription,
                DisplayOnWebsite = item.DisplayOnWebsite,
                SortOrder = item.SortOrder,
                ParentCategoryId = item.ParentCategoryId,
                PrimaryImageId = item.PrimaryImageId,
                PrimaryImageName = item.PrimaryImageName,
                PrimaryImageUrl = item.PrimaryImageUrl,
                ThumbnailImageId = item.ThumbnailImageId,
                ThumbnailImageName = item.ThumbnailImageName,
                ThumbnailImageUrl = item.ThumbnailImageUrl
            };
        }
    }
}
