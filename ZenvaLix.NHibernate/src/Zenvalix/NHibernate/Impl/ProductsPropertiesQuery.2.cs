/*
 * Loads the properties of the requested products for one culture, together with their option
 * values, the values chosen from them and the editor to show. Execute queues two deferred
 * NHibernate queries, one for properties stored on the product and one for properties stored on
 * its culture-specific description. It then loads every product definition with its parent
 * definitions and field GUIDs into a dictionary. Each property is kept only if its field belongs
 * to the property's definition or to one of that definition's ancestors, as checked by
 * ContainedInDefinitionInheritanceHierarchy. The kept rows are then mapped to result items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ProductDefinitionRelation = ZenvaLix.EntitiesV2.ProductDefinitionRelation;

namespace ZenvaLix.NHibernate.Impl
{
    public class ProductsPropertiesQuery : NHibernateQueryBase<ProductsPropertiesQueryArgs, ProductsPropertiesQueryResult>
    {
        /// <summary>
        /// Holds, for one product definition, the ids of its parent definitions and the GUIDs of
        /// its own fields, so the hierarchy can be searched in memory without further queries.
        /// </summary>
        public class ProductDefinitionRelations
        {
            /// <summary>
            /// Parent ids with duplicates already removed by Distinct when the dictionary is built.
            /// </summary>
            public IEnumerable<int> ParentProductDefinitionIds { get; set; }
            public IEnumerable<Guid> DefinitionFieldGuids { get; set; }
        }

        /// <summary>
        /// All three queries are cacheable. The two property queries are futures, so nothing runs
        /// until a sequence is enumerated.
        /// </summary>
        public override ProductsPropertiesQueryResult Execute(ProductsPropertiesQueryArgs args)
        {

            // Properties stored directly on the product. Rows are kept only for the given product
            // GUIDs, for fields that are not deleted and for fields that are not variant
            // properties. They are ordered by field sort order, with the field id breaking ties.
            var directProductProperty = SessionProvider.GetSession()
                .Query<ZenvaLix.EntitiesV2.ProductProperty>()
                .WithOptions(query =>
                {
                    query.SetCacheable(true);
                })
                .Where(
                    productProperty => args.ProductGuids.Contains(productProperty.Product.Guid)
                                       &&
                                       productProperty.ProductDefinitionField.Deleted == false
                                       &&
                                       productProperty.ProductDefinitionField.IsVariantProperty == false)
                .OrderBy(productProperty => productProperty.ProductDefinitionField.SortOrder)
                .ThenBy(productProperty => productProperty.ProductDefinitionField.ProductDefinitionFieldId)
                .Select(property => new ProductProperty
                {
                    Name = property.ProductDefinitionField.Name,
                    ProductGuid = property.Product.Guid,
                    Options = property.ProductDefinitionField.DataType.DataTypeEnums.Select(dataTypeEnum => new KeyValuePair<Guid, string>(dataTypeEnum.Guid, dataTypeEnum.Value)),
                    Value = property.Value,
                    DefinitionId = property.Product.ProductDefinition.ProductDefinitionId,
                    DefinitionFieldGuid = property.ProductDefinitionField.Guid,
                    Properties = property.ProductDefinitionField.DataType.Properties.Select(dataTypeProperty => new KeyValuePair<string, string>(dataTypeProperty.DefinitionField.Name, dataTypeProperty.Value)),
                    BuiltInEditor = property.ProductDefinitionField.DataType.DefinitionName
                }).ToFuture();


            // Properties stored on product descriptions whose CultureCode equals args.CultureCode.
            // They use the same ordering and the same projection as the direct query. DefinitionId
            // comes from the field's own definition rather than from the product's definition.
            var globalProductProperty = SessionProvider.GetSession()
                .Query<ProductDescription>()
                .WithOptions(query =>
                {
                    query.SetCacheable(true);
                })
                .Where(productDescription => productDescription.CultureCode == args.CultureCode)
                .SelectMany(x => x.ProductDescriptionProperties)
                .OrderBy(f => f.ProductDefinitionField.SortOrder)
                .ThenBy(k => k.ProductDefinitionField.ProductDefinitionFieldId)
                .Select(property => new ProductProperty
                {
                    Name = property.ProductDefinitionField.Name,
                    ProductGuid = property.ProductDescription.Product.Guid,
                    Options = property.ProductDefinitionField.DataType.DataTypeEnums.Select(dataTypeEnum => new KeyValuePair<Guid, string>(dataTypeEnum.Guid, dataTypeEnum.Value)),
                    Value = property.Value,
                    DefinitionId = property.ProductDefinitionField.ProductDefinition.ProductDefinitionId,
                    DefinitionFieldGuid = property.ProductDefinitionField.Guid,
                    Properties = property.ProductDefinitionField.DataType.Properties.Select(dataTypeProperty => new KeyValuePair<string, string>(dataTypeProperty.DefinitionField.Name, dataTypeProperty.Value)),
                    BuiltInEditor = property.ProductDefinitionField.DataType.DefinitionName
                }).ToFuture();


            // Union keeps the direct rows ahead of the global ones. ProductProperty keeps default
            // reference equality, so rows from the two queries are not merged even when their
            // values match.
            var productProperties = directProductProperty.Union(globalProductProperty);

            // ToDictionary enumerates this future at once. The dictionary is keyed by definition
            // id and is the only input the hierarchy check reads.
            var productDefinitionRelations = SessionProvider.GetSession().Query<ProductDefinition>()
                .WithOptions(queryOptions =>
                {
                    queryOptions.SetCacheable(true);
                }).Select(productDefinition => new
                {
                    ProductDefinitionId = productDefinition.ProductDefinitionId,
                    ParentProductDefinitionId = productDefinition.ProductDefinitionRelations.Select(relation => relation.ParentProductDefinition.ProductDefinitionId),
                    DefinitionFieldGuids = productDefinition.ProductDefinitionFields.Select(productDefinitionField => productDefinitionField.Guid)
                })
                .ToFuture()
                .ToDictionary(x => x.ProductDefinitionId, x => new ProductDefinitionRelations
                {
                    ParentProductDefinitionIds = x.ParentProductDefinitionId.Distinct(),
                    DefinitionFieldGuids = x.DefinitionFieldGuids
                });

            // Selected splits Value on '|' and keeps the keys of options whose text matches a
            // part. For example, Value "Red|Blue" with options g1 "Red", g2 "Green" and g3 "Blue"
            // gives [g1, g3].
            return new ProductsPropertiesQueryResult
            {
                Items = productProperties.Where(x => ContainedInDefinitionInheritanceHierarchy(x, productDefinitionRelations, x.DefinitionId)).Select(productProperty => new ProductsPropertiesQueryResult.Item
                {
                    Value = productProperty.Value,
                    ProductGuid = productProperty.ProductGuid,
                    DefinitionFieldGuid = productProperty.DefinitionFieldGuid,
                    Name = productProperty.Name,
                    Selected = productProperty.Options
                         .Where(option => productProperty.Value.Split('|').Contains(option.Value))
                         .Select(x => x.Key)
                         .ToList(),
                    // if the custom property editor has a configured editor use that instead of the builtin editor
                    Editor = productProperty.Properties.Any() ? productProperty.Properties.Select(property => property.Value).FirstOrDefault() : productProperty.BuiltInEditor
                }).ToList(),
            };
        }

        /// <summary>
        /// Returns true as soon as the definition owns the field. Otherwise it recurses into each
        /// parent id, depth first, stopping at the first match. For example, a field G on a
        /// property of definition 5 fails at 5 itself, but succeeds if parent 2 lists G.
        /// </summary>
        protected virtual bool ContainedInDefinitionInheritanceHierarchy(ProductProperty property, Dictionary<int, ProductDefinitionRelations> productDefinitionRelations, int definitionId)
        {
            // Each id reached, including parents, must be a key in the dictionary, because the
            // indexer throws KeyNotFoundException otherwise.
            var productDefinitionRelation = productDefinitionRelations[definitionId];
            return productDefinitionRelation.DefinitionFieldGuids.Contains(property.DefinitionFieldGuid) || productDefinitionRelation.ParentProductDefinitionIds.Any(parentDefinition => ContainedInDefinitionInheritanceHierarchy(property, productDefinitionRelations, parentDefinition));
        }

        /// <summary>
        /// Flat in-memory row produced by both property queries and consumed only by Execute's
        /// final projection.
        /// </summary>
        public class ProductProperty
        {
            public Guid ProductGuid { get; set; }
            /// <summary>
            /// Enum choices of the field's data type as GUID and display text. Selected is derived
            /// from these.
            /// </summary>
            public IEnumerable<KeyValuePair<Guid, string>> Options { get; set; }
            public string Value { get; set; }
            public int DefinitionId { get; set; }
            public Guid DefinitionFieldGuid { get; set; }
            public string Name { get; set; }
            /// <summary>
            /// Pairs of definition-field name and value from the data type. The value of the first
            /// pair, when any exist, becomes the editor.
            /// </summary>
            public IEnumerable<KeyValuePair<string, string>> Properties { get; set; }
            public string BuiltInEditor { get; set; }
        }
    }
}
