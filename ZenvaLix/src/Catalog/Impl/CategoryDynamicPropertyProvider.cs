/*
 * Supplies dynamic properties for the "categories" entity type. It runs an injected query and
 * copies each result item into a DynamicProperty, leaving Description unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Infrastructure.Components.Windsor;

namespace ZenvaLix.Catalog.Impl
{
  public class CategoryDynamicPropertyProvider : IDynamicPropertyProvider
  {
    [Mandatory]
    public IQuery<CategoryEntityPropertiesQueryArgs,CategoryEntityPropertiesQueryResult> CategoryEntityPropertiesQuery { get; set; }

    public bool Supports(string type)
    {
      // The comparison matches only after lowering, so "Categories" also selects this provider; a
      // null type throws NullReferenceException.
      return type.ToLower() == "categories";
    }

    public IList<DynamicProperty> GetPropertiesWithValues(string entityType, Guid entityGuid, string cultureCode, Guid? marker, int pageSize)
    {
      // Marker and PageSize pass through unchanged, so paging is whatever the query does with
      // them.
      var items = CategoryEntityPropertiesQuery.Execute(new CategoryEntityPropertiesQueryArgs { EntityGuid = entityGuid, CultureCode = cultureCode, Marker = marker, PageSize = pageSize}).Items;
      return items.Select(x => new DynamicProperty()
      {
        DefinitionFieldGuid = x.DefinitionFieldGuid,
        DisplayName = x.DisplayName,
        Value = x.Value,
        Required = x.Required,
        ValidationExpression = x.ValidationExpression,
        DataTypeGuid = x.DataTypeGuid,
        Multilingual = x.Multilingual
      }).ToList();
    }
  }

}
