/*
 * Supplies dynamic properties for the "catalogs" entity type by running an injected query and
 * copying every field of each result item, including Description, into a DynamicProperty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Infrastructure.Components.Windsor;

namespace ZenvaLix.Catalog.Impl
{
  public class ProductCatalogDynamicPropertyProvider : IDynamicPropertyProvider
  {
    [Mandatory]
    public IQuery<EntityPropertiesQueryArgs, EntityPropertiesQueryResult> ProductCatalogPropertiesQuery { get; set; }

    public bool Supports(string type)
    {
      // Matches after lowering, so "Catalogs" and "CATALOGS" both select this provider.
      return type.ToLower() == "catalogs";
    }

    public IList<DynamicProperty> GetPropertiesWithValues(string entityType, Guid entityGuid, string cultureCode, Guid? marker, int pageSize)
    {
      // DefinitionGuid on the args keeps its default; only the entity guid, culture and paging
      // values are set.
      var items = ProductCatalogPropertiesQuery.Execute(new EntityPropertiesQueryArgs {EntityGuid = entityGuid, CultureCode = cultureCode, Marker = marker, PageSize = pageSize}).Items;
      return items.Select(x => new DynamicProperty()
      {
        DefinitionFieldGuid = x.DefinitionFieldGuid,
        DisplayName = x.DisplayName,
        Description = x.Description,
        Value = x.Value,
        Required = x.Required,
        ValidationExpression = x.ValidationExpression,
        DataTypeGuid = x.DataTypeGuid,
        Multilingual = x.Multilingual
      }).ToList();
    }
  }

}
