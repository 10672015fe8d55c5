/*
 * Loads the dynamic properties of one product: single-language values from ProductProperty rows
 * and, for the requested culture, multilingual values from ProductDescriptionProperty rows. Both
 * are queued as NHibernate futures together with a third future that lists every product
 * definition with its parent definitions and field guids. The three run together when the first is
 * enumerated. Rows whose field is not declared on the product's definition or on any ancestor
 * definition are dropped. The rest become DynamicPropertyBase items with their selected option
 * keys and an editor name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NHibernate.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.NHibernate.Impl
{
    public class ProductPropertiesQuery : NHibernateQueryBase<ProductPropertiesQueryArgs, ProductPropertiesQueryResult>
    {
        public override ProductPropertiesQueryResult Execute(ProductPropertiesQueryArgs args)
        {
            // Deleted fields are excluded, and only non-multilingual fields are read here;
            // multilingual ones come from the description query below, so a field lands in only
            // one of the two sets.
            var productPropertiesFuture = SessionProvider.GetSession().Query<ZenvaLix.EntitiesV2.ProductProperty>()
                .WithOptions(query => query.SetCacheable(true))
                .Where(productProperty => args.ProductGuid == productProperty.Product.Guid
                                              && !productProperty.ProductDefinitionField.Deleted
                                              && !productProperty.ProductDefinitionField.Multilingual);

            // For a non-variant product, fields flagged as variant properties are left out; a
            // variant keeps both kinds.
            if(!args.IsVariant)
            {
                productPropertiesFuture =
                    productPropertiesFuture.Where(
                        productProperty => !productProperty.ProductDefinitionField.IsVariantProperty);
            } 

            // Ordering by SortOrder and then by field id gives a stable order when sort orders
            // tie. Take applies to each query separately, so with Limit 10 up to 10 rows come from
            // each source, 20 in all before the hierarchy filter.
            var productProperties = productPropertiesFuture.OrderBy(productProperty=>productProperty.ProductDefinitionField.SortOrder) // need productDefinition ordered
                .ThenBy(productProperty=>productProperty.ProductDefinitionField.ProductDefinitionFieldId)
                .Take(args.Limit)
                .Select(property => new ProductProperty
                {
                    Name = property.ProductDefinitionField.Name,
                    ProductGuid = property.Product.Guid,
                    Options =
                            property.ProductDefinitionField.DataType.DataTypeEnums.Select(
                                dataTypeEnum => new KeyValuePair<Guid, string>(dataTypeEnum.Guid, dataTypeEnum.Value)),
                    Value = property.Value,
                    DefinitionId = property.Product.ProductDefinition.ProductDefinitionId,
                    DefinitionFieldGuid = property.ProductDefinitionField.Guid,
                    Properties =
                            property.ProductDefinitionField.DataType.Properties.Select(
                                dataTypeProperty =>
                                new KeyValuePair<string, string>(dataTypeProperty.DefinitionField.Name,
                                    dataTypeProperty.Value)),
                    BuiltInEditor = property.ProductDefinitionField.DataType.DefinitionName
                })
                .ToFuture();

            // Same shape as the query above, but over multilingual fields and only the description
            // whose CultureCode equals args.CultureCode, so Value is that culture's text.
            var productDescriptionPropertiesFuture =  SessionProvider.GetSession().Query<ProductDescriptionProperty>()
                .WithOptions(query => query.SetCacheable(true))
                           .Where(productProperty => args.ProductGuid == productProperty.ProductDescription.Product.Guid
                                                     && !productProperty.ProductDefinitionField.Deleted
                                                     && productProperty.ProductDefinitionField.Multilingual
                                                     && productProperty.ProductDescription.CultureCode == args.CultureCode);

            if (!args.IsVariant)
            {
                productDescriptionPropertiesFuture =
                    productDescriptionPropertiesFuture.Where(
                        productProperty => !productProperty.ProductDefinitionField.IsVariantProperty);
            } 

            var productDescriptionProperties = productDescriptionPropertiesFuture.OrderBy(productProperty=>productProperty.ProductDefinitionField.SortOrder) // need productDefinition ordered
                .ThenBy(productProperty=>productProperty.ProductDefinitionField.ProductDefinitionFieldId)
                .Take(args.Limit)
                .Select(property => new ProductProperty
                {
                    ProductGuid = property.ProductDescription.Product.Guid,
                    Options =
                            property.ProductDefinitionField.DataType.DataTypeEnums.Select(
                                dataTypeEnum => new KeyValuePair<Guid, string>(dataTypeEnum.Guid, dataTypeEnum.Value)),
                    Value = property.Value,
                    DefinitionId = property.ProductDescription.Product.ProductDefinition.ProductDefinitionId,
                    DefinitionFieldGuid = property.ProductDefinitionField.Guid,
                    Name = property.ProductDefinitionField.Name,
                    Properties =
                            property.ProductDefinitionField.DataType.Properties.Select(
                                dataTypeProperty =>
                                new KeyValuePair<string, string>(dataTypeProperty.DefinitionField.Name,
                                    dataTypeProperty.Value)),
                    BuiltInEditor = property.ProductDefinitionField.DataType.DefinitionName
                })
                .ToFuture();

            // Lists all product definitions, not just this product's, so the inheritance walk can
            // follow any parent chain from the in-memory map.
            var query = SessionProvider.GetSession().Query<ProductDefinition>()
                           .WithOptions(queryOptions => queryOptions.SetCacheable(true));
            var queryResult = query
               .Select(productDefinition => new 
                                            {
                                                ProductDefinitionId = productDefinition.ProductDefinitionId,
                                                ParentProductDefinitionIds = productDefinition.ProductDefinitionRelations.Select(relation=>relation.ParentProductDefinition.ProductDefinitionId),
                                                DefinitionFieldGuids = productDefinition.ProductDefinitionFields.Select(productDefinitionField => productDefinitionField.Guid)
                                            }).ToFuture();

            // ToDictionary enumerates the future, which makes NHibernate send all pending futures
            // of the session in one round trip. Distinct keeps a parent reached through two
            // relations from being walked twice.
            var productDefinitionRelations =
                queryResult.ToDictionary(x => x.ProductDefinitionId, x => new ProductDefinitionRelations {ParentProductDefinitionIds = x.ParentProductDefinitionIds.Distinct(), DefinitionFieldGuids = x.DefinitionFieldGuids} );

            // Union merges the single-language and culture-specific rows into one sequence.
            var result = productProperties.Union(productDescriptionProperties);

            // Selected treats Value as a '|'-separated list and returns the keys of options whose
            // text matches an entry: Value "Red|Blue" with options (g1,Red), (g2,Green), (g3,Blue)
            // gives [g1,g3]. Editor is the first data-type property value when the data type has
            // any, else the data type's definition name.
            return new ProductPropertiesQueryResult
                       {
                           Items =
                               result.Where(x => ContainedInDefinitionInheritanceHierarchy(x, productDefinitionRelations, x.DefinitionId))
                               .Select(productProperty => new DynamicPropertyBase
                                    {
                                        Value = productProperty.Value,
                                        Guid = productProperty.ProductGuid,
                                        DefinitionFieldGuid = productProperty.DefinitionFieldGuid,
                                        Name = productProperty.Name,
                                        Selected = productProperty.Options.Where(option => productProperty.Value.Split('|').Contains(option.Value)).Select(x =>x.Key).ToList(),
                                        Editor = productProperty.Properties.Any() ? productProperty.Properties.Select(property => property.Value).FirstOrDefault() : productProperty.BuiltInEditor
                                    }).ToList()
                       };
        }

        /// <summary>
        /// True when the field is declared on the given definition or, recursively, on any
        /// ancestor. For example, if definition 3 has parent 1 and the field belongs to 1, the
        /// check for 3 fails, recurses to 1 and succeeds. The indexer needs definitionId to be a
        /// key of the map.
        /// </summary>
        protected virtual bool ContainedInDefinitionInheritanceHierarchy(ProductProperty property, Dictionary<int, ProductDefinitionRelations> productDefinitionRelations, int definitionId)
        {
            var productDefinitionRelation = productDefinitionRelations[definitionId];
            return productDefinitionRelation.DefinitionFieldGuids.Contains(property.DefinitionFieldGuid) ||
                   productDefinitionRelation.ParentProductDefinitionIds.Any(
                       parentDefinition => ContainedInDefinitionInheritanceHierarchy(property, productDefinitionRelations, parentDefinition));
        }

        /// <summary>
        /// Entry of the in-memory hierarchy map for one definition: its direct parent definition
        /// ids and the guids of the fields declared on it.
        /// </summary>
        public class ProductDefinitionRelations
        {
            public IEnumerable<int> ParentProductDefinitionIds { get; set; }
            public IEnumerable<Guid> DefinitionFieldGuids { get; set; }
        }

        /// <summary>
        /// Intermediate shape shared by both property queries, so their results can be unioned
        /// before the hierarchy filter. Options are data-type enum values keyed by guid, and
        /// Properties are data-type settings keyed by field name.
        /// </summary>
        public class ProductProperty
        {
            public Guid ProductGuid { get; set; }
            public IEnumerable<KeyValuePair<Guid, string>> Options { get; set; }

            public string Value { get; set; }

            public int DefinitionId { get; set; }

            public Guid DefinitionFieldGuid { get; set; }

            public string Name { get; set; }

            public IEnumerable<KeyValuePair<string, string>> Properties { get; set; }

            public string BuiltInEditor { get; set; }
        }

    }
}
