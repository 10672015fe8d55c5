/*
 * Returns the definition-based properties of a non-deleted product catalog. It passes the work to
 * the injected EntityPropertiesQuery with the catalog's definition Guid, along with the requested
 * culture, marker and page size. Returns null when the catalog is not found and an empty result
 * when the catalog has no definition.
 */
using System;
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.NHibernate.Impl
{
    public class ProductCatalogPropertiesQuery : NHibernateQueryBase<EntityPropertiesQueryArgs, EntityPropertiesQueryResult>
    {
        [Mandatory]
        public IQuery<EntityPropertiesQueryArgs, EntityPropertiesQueryResult> EntityPropertiesQuery { get; set; }

        public override EntityPropertiesQueryResult Execute(EntityPropertiesQueryArgs args)
        {
            var result = new EntityPropertiesQueryResult();

            var productCatalog = SessionProvider.GetSession().Query<ProductCatalog>().FirstOrDefault(x => x.Guid == args.EntityGuid && !x.Deleted);

            if (productCatalog == null)
            {
                return null;
            }

            if (productCatalog.Definition == null)
            {
                // An empty result rather than null keeps a catalog without a definition
                // distinguishable from a missing catalog.
                return new EntityPropertiesQueryResult();
            }


            var searchResult = EntityPropertiesQuery.Execute(
                new EntityPropertiesQueryArgs
                {
                    EntityGuid = args.EntityGuid,
                    DefinitionGuid = productCatalog.Definition.Guid,
                    CultureCode = args.CultureCode,
                    Marker = args.Marker,
                    PageSize = args.PageSize
                });

            // Each item is copied field by field into a new item, and no other member of the
            // delegated result is copied, so the returned result carries only Items.
            foreach (var item in searchResult.Items.Select(x => new EntityPropertiesQueryResult.Item
            {
                DefinitionFieldGuid = x.DefinitionFieldGuid,
                DisplayName = x.DisplayName,
                Value = x.Value,
                DataTypeGuid = x.DataTypeGuid,
                Required = x.Required,
                ValidationExpression = x.ValidationExpression,
                Multilingual = x.Multilingual
            }).ToList())
            {
                result.Items.Add(item);
            }

            return result;
        }
    }
}
