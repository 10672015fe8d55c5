/*
 * Turns product entities into catalog view models. Dynamic properties go in two steps:
 * single-language ProductProperty or multilingual ProductDescriptionProperty rows are projected to
 * ProductDynamicProperty, and MapDynamicPropertiesResult then reduces those to DynamicPropertyBase
 * with selected option keys and an editor name. Products map to ProductBase using the descriptions
 * of one culture and the relation to one category, after which image names and urls are filled
 * from the image service. The property projections use deferred Select, so each runs when its
 * result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Content;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.NHibernate.Impl.Mappers
{
    public class ProductQueryResultMapper
    {
        /// <summary>
        /// Resolved from the object factory on every read; MapMediaProperties reads it twice per
        /// product.
        /// </summary>
        public IImageService ImageService => ObjectFactory.Instance.Resolve<IImageService>();
        /// <summary>
        /// Lazy projection: nothing is mapped until enumeration, and Options and Properties stay
        /// lazy sequences over the entity collections, evaluated again each time they are
        /// enumerated.
        /// </summary>
        public IEnumerable<ProductDynamicProperty> MapDynamicProperties(IEnumerable<ProductProperty> queryable)
        {
            return queryable.Select(property => {
                return new ProductDynamicProperty(){
                    Name = property.ProductDefinitionField.Name,
                    ProductGuid = property.Product.Guid,
                    Options = property.ProductDefinitionField.DataType.DataTypeEnums.Select(dataTypeEnum =>
                                new KeyValuePair<Guid, string>(dataTypeEnum.Guid, dataTypeEnum.Value)),
                    Value = property.Value,
                    DefinitionId = property.Product.ProductDefinition.ProductDefinitionId,
                    DefinitionFieldGuid = property.ProductDefinitionField.Guid,
                    Properties = property.ProductDefinitionField.DataType.Properties.Select(dataTypeProperty => new KeyValuePair<string, string>(dataTypeProperty.DefinitionField.Name, dataTypeProperty.Value)),
                    BuiltInEditor = property.ProductDefinitionField.DataType.DefinitionName,
                    SortOrder = property.ProductDefinitionField.SortOrder
                };
            });
        }

        /// <summary>
        /// Same shape as MapDynamicProperties, but the product guid comes through the owning
        /// description and the definition id through the field's own definition instead of the
        /// product's.
        /// </summary>
        public IEnumerable<ProductDynamicProperty> MapDynamicPropertiesMultiLingual(IEnumerable<ProductDescriptionProperty> queryable)
        {
            return queryable.Select(productDescriptionProperty => {
                return new ProductDynamicProperty(){
                    Name = productDescriptionProperty.ProductDefinitionField.Name,
                    ProductGuid = productDescriptionProperty.ProductDescription.Product.Guid,
                    Options = productDescriptionProperty.ProductDefinitionField.DataType.DataTypeEnums.Select(dataTypeEnum =>
                                new KeyValuePair<Guid, string>(dataTypeEnum.Guid, dataTypeEnum.Value)),
                    Value = productDescriptionProperty.Value,
                    DefinitionId = productDescriptionProperty.ProductDefinitionField.ProductDefinition.ProductDefinitionId,
                    DefinitionFieldGuid = productDescriptionProperty.ProductDefinitionField.Guid,
                    Properties = productDescriptionProperty.ProductDefinitionField.DataType.Properties.Select(dataTypeProperty => new KeyValuePair<string, string>(dataTypeProperty.DefinitionField.Name, dataTypeProperty.Value)),
                    BuiltInEditor = productDescriptionProperty.ProductDefinitionField.DataType.DefinitionName,
                    SortOrder = productDescriptionProperty.ProductDefinitionField.SortOrder
                };
            });
        }
        
        /// <summary>
        /// Flattens the intermediate properties for callers; like the mappers above it is deferred
        /// and runs per item on enumeration.
        /// </summary>
        public IEnumerable<DynamicPropertyBase> MapDynamicPropertiesResult(IEnumerable<ProductDynamicProperty> queryable)
        {
            return queryable.Select(productProperty => {
                // Selected keeps the keys of options whose value appears in Value split on '|':
                // Value "Red|Blue" with options g1 Red, g2 Green, g3 Blue gives [g1, g3]. Editor
                // is the value of the data type's first property when it has any, otherwise the
                // data type's definition name.
                return new DynamicPropertyBase(){
                    Value = productProperty.Value,
                    Guid = productProperty.ProductGuid,
                    DefinitionFieldGuid = productProperty.DefinitionFieldGuid,
                    Name = productProperty.Name,
                    Selected = productProperty.Options
                                .Where(option => productProperty.Value.Split(new[]{'|'}).Contains(option.Value)).Select(x => x.Key).ToList(),
                    Editor = productProperty.Properties.Any() ? productProperty.Properties.Select(property => property.Value).FirstOrDefault() : productProperty.BuiltInEditor
                };
            });
        }

        /// <summary>
        /// Description fields take the first description whose culture code equals the two-letter
        /// name; with no culture the comparison is against null, so only descriptions with a null
        /// code match, and otherwise the fields stay null. SortOrder and ParentCategoryId come from
        /// the first relation to categoryGuid and fall back to their type's default when none
        /// matches.
        /// </summary>
        public ProductBase MapToProductBase(Product product, CultureInfo cultureInfo = null, Guid? categoryGuid = null)
        {     
            var productBase = new ProductBase
            {
                CreatedBy = product.CreatedBy,
                CreatedOn = product.CreatedOn,
                ModifiedBy = product.ModifiedBy,
                ModifiedOn = product.ModifiedOn,
                DisplayName = product.ProductDescriptions.Where(productDescription => productDescription.CultureCode == cultureInfo?.TwoLetterISOLanguageName)
                    .Select(productDescription => productDescription.DisplayName).FirstOrDefault(),
                LongDescription = product.ProductDescriptions.Where(productDescription => productDescription.CultureCode == cultureInfo?.TwoLetterISOLanguageName)
                    .Select(productDescription => productDescription.LongDescription).FirstOrDefault(),
                ShortDescription = product.ProductDescriptions.Where(productDescription => productDescription.CultureCode == cultureInfo?.TwoLetterISOLanguageName)
                    .Select(productDescription => productDescription.ShortDescription).FirstOrDefault(),
                DisplayOnWebsite = product.DisplayOnSite,

                Name = product.Name,
                Guid = product.Guid,
                Sku = product.Sku,
                VariantSku = product.VariantSku,
                SortOrder = product.CategoryProductRelations.Where(categoryProductRelation => categoryProductRelation.Category.Guid == categoryGuid).Select(categoryProductRelation => categoryProductRelation.SortOrder).FirstOrDefault(),
                PrimaryImageId = product.PrimaryImageMediaId,
                ThumbnailImageId = product.ThumbnailImageMediaId,
                Definition = new SelectableField
                {
                    Guid = product.ProductDefinition.Guid,
                    Name = product.ProductDefinition.Name
                },
                ProductId = product.ProductId,
                ParentCategoryId = product.CategoryProductRelations.Where(categoryProductRelation => categoryProductRelation.Category.Guid == categoryGuid).Select(categoryProductRelation => categoryProductRelation.Category.CategoryId).FirstOrDefault()
            };

            // Must follow the initializer, since it reads the image ids just copied onto
            // productBase.
            MapMediaProperties(productBase);
            return productBase;
        }

        public ProductBase[] MapToProductBase(Product[] queryable, CultureInfo cultureInfo = null, Guid? categoryGuid = null)
        {
            // Each product is mapped with the same culture and category, and ToArray runs the
            // mapping, including the image lookups, immediately.
            return queryable.Select(x => MapToProductBase(x, cultureInfo, categoryGuid)).ToArray();
        }

        /// <summary>
        /// Virtual so subclasses can resolve media differently. Copies name and url from the image
        /// service for both ids, then replaces a url with the picker's folder or file icon when the
        /// node type matches, ignoring case; a blank node type keeps the service url.
        /// </summary>
        protected virtual void MapMediaProperties(ProductBase product)
        {
            var primaryImage = ImageService.GetImage(product.PrimaryImageId);
            product.PrimaryImageName = primaryImage.Name;
            product.PrimaryImageUrl = primaryImage.Url;

            var thumbnailImage = ImageService.GetImage(product.ThumbnailImageId);
            product.ThumbnailImageName = thumbnailImage.Name;
            product.ThumbnailImageUrl = thumbnailImage.Url;

            if (!string.IsNullOrWhiteSpace(primaryImage.NodeType))
            {
                if (primaryImage.NodeType.Equals(Constants.ImagePicker.Folder, StringComparison.InvariantCultureIgnoreCase))
                    product.PrimaryImageUrl = Constants.ImagePicker.FolderIconUrl;

                if (primaryImage.NodeType.Equals(Constants.ImagePicker.File, StringComparison.InvariantCultureIgnoreCase))
                    product.PrimaryImageUrl = Constants.ImagePicker.FileIconUrl;
            }

            if (!string.IsNullOrWhiteSpace(thumbnailImage.NodeType))
            {
                if (thumbnailImage.NodeType.Equals(Constants.ImagePicker.Folder, StringComparison.InvariantCultureIgnoreCase))
                    product.ThumbnailImageUrl = Constants.ImagePicker.FolderIconUrl;

                if (thumbnailImage.NodeType.Equals(Constants.ImagePicker.File, StringComparison.InvariantCultureIgnoreCase))
                    product.ThumbnailImageUrl = Constants.ImagePicker.FileIconUrl;
            }
        }
    }
}
