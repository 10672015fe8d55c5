/*
 * Loads every product definition with its non-deleted fields, including fields inherited through
 * parent definition relations, and localises field labels, descriptions and selector options to
 * the requested culture. The definition, field and relation queries are registered as NHibernate
 * futures so they can be sent together when the first of them is enumerated. The option query is
 * built afterwards because it needs the data type guids of the selector fields already loaded.
 * Options and labels are then set on the loaded field objects. Each definition finally collects
 * its own fields plus those of its ancestors.
 */
namespace ZenvaLix.NHibernate.Impl
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::NHibernate;
    using global::NHibernate.Linq;
    using ZenvaLix.Catalog.Models;
    using ZenvaLix.EntitiesV2;

    public class ProductDefinitionsAndDefinitionFieldsQuery : NHibernateQueryBase<ProductDefinitionsAndDefinitionFieldsQueryArgs, ProductDefinitionsAndDefinitionFieldsQueryResult>
    {
        /// <summary>
        /// Enumerating the relations future inside ToLookup is what first runs the batched queries.
        /// The field future is read several more times afterwards: for the selector data types, in
        /// DecorateDefinitionFieldWithOptions and in every GetDefinitionFields call.
        /// </summary>
        public override ProductDefinitionsAndDefinitionFieldsQueryResult Execute(ProductDefinitionsAndDefinitionFieldsQueryArgs args)
        {
            // No deleted filter is applied here, so every definition row becomes a result item.
            // DefinitionId is kept only so that relations, which refer to parents by id, can be
            // matched back to items.
            var productDefinitions = this.SessionProvider.GetSession()
                .Query<ProductDefinition>()
                .WithOptions(query => query.SetCacheable(true))
                .Select(productDefinition =>
                    new ProductDefinitionsAndDefinitionFieldsQueryResult.Item
                    {
                        DefinitionGuid = productDefinition.Guid,
                        DefinitionName = productDefinition.Name,
                        DefinitionId = productDefinition.ProductDefinitionId
                    }).ToFuture();

            // Deleted fields are skipped, and ordering by SortOrder gives each definition's own
            // fields in that order. Description turns a missing translation into an empty string.
            // Label stays null in that case and is filled later. Editor is the value of the data
            // type property named "Editor" when the data type has any properties; otherwise it is
            // the data type's DefinitionName. Required is the inverse of the data type's Nullable
            // flag.
            var productDefinitionFields = this.SessionProvider.GetSession()
                .Query<ProductDefinitionField>()
                .WithOptions(query => query.SetCacheable(true))
                .Where(productDefinitionField => !productDefinitionField.Deleted)
                .OrderBy(productDefinitionField => productDefinitionField.SortOrder)
                .Select(productDefinitionField => new ProductDefinitionsAndDefinitionFieldsQueryResult.DefinitionField
                {
                    DefinitionGuid = productDefinitionField.ProductDefinition.Guid,
                    Name = productDefinitionField.Name,
                    Description = productDefinitionField.ProductDefinitionFieldDescriptions
                        .Where(description => description.CultureCode == args.CultureCode)
                        .Select(description => description.Description)
                        .FirstOrDefault() ?? string.Empty,
                    Label =
                        productDefinitionField.ProductDefinitionFieldDescriptions.Where(
                            productDefinitionFieldDescription => productDefinitionFieldDescription.CultureCode ==
                                                                args.CultureCode).Select(
                                                                    productDefinitionFieldDescription =>
                                                                    productDefinitionFieldDescription.DisplayName).
                            FirstOrDefault(),
                    Multilingual = productDefinitionField.Multilingual,
                    Editor = productDefinitionField.DataType.Properties.Any() ?
                       productDefinitionField.DataType.Properties.Where(
                            dataTypeProperty => dataTypeProperty.DefinitionField.Name == "Editor").Select(
                            dataTypeProperty => dataTypeProperty.Value).FirstOrDefault() : productDefinitionField.DataType.DefinitionName,
                    Required = !productDefinitionField.DataType.Nullable,
                    ValidationExpression = productDefinitionField.DataType.ValidationExpression,
                    DefinitionFieldGuid = productDefinitionField.Guid,
                    DataTypeGuid = productDefinitionField.DataType.Guid,
                    IsVariantProperty = productDefinitionField.IsVariantProperty
                }).ToFuture();

            var productDefinitionRelationQuery = this.SessionProvider.GetSession()
                .Query<ProductDefinitionRelation>()
                .WithOptions(
                    queryOptions => queryOptions.SetCacheable(true));

            var productDefinitionRelationsQueryFuture = productDefinitionRelationQuery
                .Select(productDefinitionRelation => new
                {
                    ProductDefinitionId = productDefinitionRelation.ProductDefinition.ProductDefinitionId,
                    ParentProductDefinitionId = productDefinitionRelation.ParentProductDefinition.ProductDefinitionId
                }).ToFuture();

            // Each child definition id is mapped to the parent items it names. A definition with
            // no relation row gets an empty sequence from the lookup indexer, so
            // GetDefinitionFields ends its recursion there.
            var productDefinitionRelations = productDefinitionRelationsQueryFuture.ToLookup(x => x.ProductDefinitionId,
                x =>
                productDefinitions.FirstOrDefault(productDefinition =>
                    productDefinition.DefinitionId == x.ParentProductDefinitionId));

            // Only selector-editor fields need options, so enum values are fetched just for their
            // distinct data types. Fields of other data types end up with an empty Options
            // sequence.
            var dataTypeGuids = productDefinitionFields
                .Where(productDefinitionField => this.IsSelectorEditor(productDefinitionField.Editor))
                .Select(x => x.DataTypeGuid).Distinct().ToList();

            // A value's label is its display name in the requested culture, falling back to its
            // raw Value when no translation exists. Deleted values are excluded.
            var dataTypeEnumQuery = this.SessionProvider.GetSession().Query<DataTypeEnum>()
                .WithOptions(query => query.SetCacheable(true))
                .Where(dataTypeEnum => dataTypeGuids.Contains(dataTypeEnum.DataType.Guid) && !dataTypeEnum.Deleted)
                .Select(dataTypeEnum => new DataTypeEnumQueryResultItem
                {
                    DataTypeGuid = dataTypeEnum.DataType.Guid,
                    Label = dataTypeEnum.DataTypeEnumDescriptions.Where(dataTypeEnumDescription => dataTypeEnumDescription.CultureCode == args.CultureCode).Select(
                        dataTypeEnumDescription => dataTypeEnumDescription.DisplayName).FirstOrDefault() ??
                        dataTypeEnum.Value,
                    Guid = dataTypeEnum.Guid
                });

            var dataTypeEnumQueryResult = dataTypeEnumQuery.ToFuture();

            this.DecorateDefinitionFieldWithOptions(productDefinitionFields, dataTypeEnumQueryResult);

            // The returned items are new objects and carry no DefinitionId, which was needed only
            // for the relation lookup above.
            return new ProductDefinitionsAndDefinitionFieldsQueryResult
            {
                Items = productDefinitions.Select(productDefinition => new ProductDefinitionsAndDefinitionFieldsQueryResult.Item
                {
                    DefinitionGuid = productDefinition.DefinitionGuid,
                    DefinitionName = productDefinition.DefinitionName,
                    DefinitionFields = this.GetDefinitionFields(productDefinitionFields, productDefinition, productDefinitionRelations).ToList()
                }).ToList()
            };
        }

        /// <summary>
        /// Holds one selectable enum value together with the data type it belongs to, so that
        /// values can be grouped onto fields by DataTypeGuid.
        /// </summary>
        public class DataTypeEnumQueryResultItem
        {
            public Guid DataTypeGuid { get; set; }
            public string Label { get; set; }
            public Guid Guid { get; set; }
        }

        /// <summary>
        /// Options is assigned as a deferred Where/Select over the enum results, so it is evaluated
        /// each time it is enumerated rather than copied here. A field whose label had no
        /// translation, or only whitespace, falls back to its Name.
        /// </summary>
        protected virtual void DecorateDefinitionFieldWithOptions(IFutureEnumerable<ProductDefinitionsAndDefinitionFieldsQueryResult.DefinitionField> productDefinitionFields, IFutureEnumerable<DataTypeEnumQueryResultItem> dataTypeEnumQueryResult)
        {
            foreach (var productDefinitionField in productDefinitionFields)
            {
                productDefinitionField.Options = dataTypeEnumQueryResult
                    .Where(dataTypeEnum => dataTypeEnum.DataTypeGuid == productDefinitionField.DataTypeGuid)
                    .Select(dataTypeEnum => new ProductDefinitionsAndDefinitionFieldsQueryResult.Option()
                    {
                        Guid = dataTypeEnum.Guid,
                        Label = dataTypeEnum.Label
                    });
                productDefinitionField.Label = !string.IsNullOrWhiteSpace(productDefinitionField.Label) ? productDefinitionField.Label : productDefinitionField.Name;
            }
        }

        /// <summary>
        /// Returns the definition's own fields, followed by the fields of each parent, gathered
        /// recursively up the relation chain. Union and Distinct drop repeated fields. For example,
        /// if A has parent B and B has parent C, the result is A's fields, then B's, then C's.
        /// </summary>
        protected virtual IEnumerable<ProductDefinitionsAndDefinitionFieldsQueryResult.DefinitionField> GetDefinitionFields(IFutureEnumerable<ProductDefinitionsAndDefinitionFieldsQueryResult.DefinitionField> productDefinitionFields, ProductDefinitionsAndDefinitionFieldsQueryResult.Item productDefinition, ILookup<int, ProductDefinitionsAndDefinitionFieldsQueryResult.Item> productDefinitionRelations)
        {
            return productDefinitionFields
                .Where(pdf => pdf.DefinitionGuid == productDefinition.DefinitionGuid)
                .Union(productDefinitionRelations[productDefinition.DefinitionId].SelectMany(parentDefinition => this.GetDefinitionFields(productDefinitionFields, parentDefinition, productDefinitionRelations)))
                .Distinct();
        }

        /// <summary>
        /// Editor names are matched against the selector list regardless of letter case.
        /// </summary>
        protected virtual bool IsSelectorEditor(string editor)
        {
            return Constants.Editors.SelectorEditors.Contains(editor, StringComparer.OrdinalIgnoreCase);
        }
    }
}
