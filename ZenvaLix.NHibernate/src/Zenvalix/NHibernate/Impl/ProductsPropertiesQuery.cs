/*
 * Builds dynamic property values for products from two sources: multilingual values read from
 * product descriptions in a culture, and non-multilingual values stored per product. Both are
 * projected into the nested ProductProperty shape, merged and sorted by field sort order. A
 * property is then kept only when its field is declared on its definition or on an ancestor
 * definition, which is checked against a dictionary of every definition's parents and fields. The
 * queries are NHibernate futures, so the pending ones are sent in one batch when any of them is
 * first enumerated.
 */
using System;
using System.Linq;
using NHibernate.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.NHibernate.Impl
{
    using System.Collections.Generic;

    public class ProductsPropertiesQuery : NHibernateQueryBase<ProductsPropertiesQueryArgs, ProductsPropertiesQueryResult>
    {
        public override ProductsPropertiesQueryResult Execute(ProductsPropertiesQueryArgs args)
        {
            // Reads multilingual values from every product description in args.CultureCode,
            // whatever product the description belongs to.
            var productDescriptionPropertiesQuery = SessionProvider.GetSession().Query<ProductDescription>()
                .WithOptions(query => query.SetCacheable(true))
                .Where(productDescription => productDescription.CultureCode == args.CultureCode)
                .SelectMany(x => x.ProductDescriptionProperties)
                .Where(productDescriptionProperty => productDescriptionProperty.ProductDefinitionField.Multilingual);

            // Without variant data, fields flagged as variant properties are dropped here and
            // again in the second query, so both halves of the union follow the same rule.
            if (!args.IsVariant)
            {
                productDescriptionPropertiesQuery = productDescriptionPropertiesQuery.Where(productDescriptionProperty => !productDescriptionProperty.ProductDefinitionField.IsVariantProperty);
            }

            // DefinitionId here is the definition that owns the field, while the second projection
            // uses the product's own definition. ToFuture only registers the query.
            var productDescriptionProductProperties = productDescriptionPropertiesQuery.Select(productDescriptionProperty => new ProductProperty
            {
                Name = productDescriptionProperty.ProductDefinitionField.Name,
                ProductGuid = productDescriptionProperty.ProductDescription.Product.Guid,
                Options = productDescriptionProperty.ProductDefinitionField.DataType.DataTypeEnums.Select(dataTypeEnum => new KeyValuePair<Guid, string>(dataTypeEnum.Guid, dataTypeEnum.Value)),
                Value = productDescriptionProperty.Value,
                DefinitionId = productDescriptionProperty.ProductDefinitionField.ProductDefinition.ProductDefinitionId,
                DefinitionFieldGuid = productDescriptionProperty.ProductDefinitionField.Guid,
                Properties = productDescriptionProperty.ProductDefinitionField.DataType.Properties.Select(dataTypeProperty => new KeyValuePair<string, string>(dataTypeProperty.DefinitionField.Name, dataTypeProperty.Value)),
                BuiltInEditor = productDescriptionProperty.ProductDefinitionField.DataType.DefinitionName,
                SortOrder = productDescriptionProperty.ProductDefinitionField.SortOrder
            }).ToFuture();

            // Non-multilingual values are limited to the requested products and to fields that are
            // not deleted. Contains on the guid list becomes an SQL in-list.
            var productPropertiesQuery = SessionProvider.GetSession().Query<EntitiesV2.ProductProperty>()
                .WithOptions(query => query.SetCacheable(true))
                .Where(productProperty => 
                    args.ProductGuids.Contains(productProperty.Product.Guid) && 
                    !productProperty.ProductDefinitionField.Deleted && 
                    !productProperty.ProductDefinitionField.Multilingual);

            if (!args.IsVariant)
            {
                productPropertiesQuery = productPropertiesQuery.Where(productProperty => !productProperty.ProductDefinitionField.IsVariantProperty);
            }

            // Take(args.Limit) caps only this query, not the multilingual rows added by Union.
            // ProductProperty does not override equality, so Union compares references and keeps
            // every row from both lists. OrderBy then sorts the merged rows in memory by
            // SortOrder.
            var queryResult = productPropertiesQuery
                .Take(args.Limit)
                .Select(property => new ProductProperty
                    {
                        Name = property.ProductDefinitionField.Name,
                        ProductGuid = property.Product.Guid,
                        Options = property.ProductDefinitionField.DataType.DataTypeEnums.Select(dataTypeEnum => new KeyValuePair<Guid, string>(dataTypeEnum.Guid, dataTypeEnum.Value)),
                        Value = property.Value,
                        DefinitionId = property.Product.ProductDefinition.ProductDefinitionId,
                        DefinitionFieldGuid = property.ProductDefinitionField.Guid,
                        Properties = property.ProductDefinitionField.DataType.Properties.Select(dataTypeProperty => new KeyValuePair<string, string>(dataTypeProperty.DefinitionField.Name, dataTypeProperty.Value)),
                        BuiltInEditor = property.ProductDefinitionField.DataType.DefinitionName,
                        SortOrder = property.ProductDefinitionField.SortOrder
                    })
                .ToFuture()
                .Union(productDescriptionProductProperties)
                .OrderBy(x => x.SortOrder);

            // Loads every product definition with its distinct parent ids and its own field guids,
            // keyed by id. Enumerating this future through ToDictionary sends the pending future
            // queries to the database together.
            var productDefinitionRelations = SessionProvider.GetSession().Query<ProductDefinition>()
                .WithOptions(queryOptions => queryOptions.SetCacheable(true))
                .Select(productDefinition => new
                {
                    productDefinition.ProductDefinitionId,
                    ParentProductDefinitionIds = productDefinition.ProductDefinitionRelations.Select(relation => relation.ParentProductDefinition.ProductDefinitionId),
                    DefinitionFieldGuids = productDefinition.ProductDefinitionFields.Select(productDefinitionField => productDefinitionField.Guid)
                })
                .ToFuture()
                .ToDictionary(x => x.ProductDefinitionId, x => new ProductDefinitionRelations { ParentProductDefinitionIds = x.ParentProductDefinitionIds.Distinct(), DefinitionFieldGuids = x.DefinitionFieldGuids });


            // Selected splits Value on '|' and keeps the keys of the options whose text matches a
            // part. For example, Value "Red|Blue" with options {a:"Red", b:"Green", c:"Blue"}
            // gives [a, c]. Editor is the first data type property value if the data type has any,
            // otherwise its definition name.
            return new ProductsPropertiesQueryResult
            {
                Items = queryResult
                    .Where(x => ContainedInDefinitionInheritanceHierarchy(x, productDefinitionRelations, x.DefinitionId))
                    .Select(productProperty => new DynamicPropertyBase
                    {
                        Value = productProperty.Value,
                        Guid = productProperty.ProductGuid,
                        DefinitionFieldGuid = productProperty.DefinitionFieldGuid,
                        Name = productProperty.Name,
                        Selected = productProperty.Options.Where(option => productProperty.Value.Split('|').Contains(option.Value)).Select(x => x.Key).ToList(),
                        Editor = productProperty.Properties.Any() ? productProperty.Properties.Select(property => property.Value).FirstOrDefault() : productProperty.BuiltInEditor,
                    })
                    .ToList()
            };
        }

        /// <summary>
        /// Walks the definition hierarchy depth first and returns true at the first definition that
        /// lists the field's guid. For definition 3 with parent 1, where only 1 declares the field,
        /// the check on 3 fails and the recursive call on 1 succeeds. An id that is not in the
        /// dictionary throws KeyNotFoundException.
        /// </summary>
        protected virtual bool ContainedInDefinitionInheritanceHierarchy( ProductProperty property,
            Dictionary<int, ProductDefinitionRelations> productDefinitionRelations, 
            int definitionId)
        
        {
            var productDefinitionRelation = productDefinitionRelations[definitionId];

            return productDefinitionRelation.DefinitionFieldGuids.Contains(property.DefinitionFieldGuid) || 
                productDefinitionRelation.ParentProductDefinitionIds.Any(parentDefinition => ContainedInDefinitionInheritanceHierarchy(property, productDefinitionRelations, parentDefinition));

        }

        /// <summary>
        /// Holds the direct parent ids and the guids of the fields one definition declares itself.
        /// </summary>
        public class ProductDefinitionRelations
        {
            public IEnumerable<int> ParentProductDefinitionIds { get; set; }
            public IEnumerable<Guid> DefinitionFieldGuids { get; set; }
        }

        /// <summary>
        /// In-memory row shared by both projections. Options pairs enum guids with their text, and
        /// Properties pairs data type setting names with their values.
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
            public int SortOrder { get; set; }
        }
    }
}
