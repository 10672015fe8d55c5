/*
 * Supplies dynamic properties for the "datatypes" entity type from an injected query. It copies
 * only the display name, value, definition field and data type, so Required, ValidationExpression,
 * Multilingual and Description keep their defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Infrastructure.Components.Windsor;

namespace ZenvaLix.Catalog.Impl
{
  public class DataTypeDynamicPropertyProvider : IDynamicPropertyProvider
  {
    [Mandatory]
    public IQuery<EntityPropertiesQueryArgs, EntityPropertiesQueryResult> DataTypePropertiesQuery { get; set; }

    public bool Supports(string entityType)
    {
      return entityType.ToLower() == "datatypes";
    }

    public IList<DynamicProperty> GetPropertiesWithValues(string entityType, Guid entityGuid, string cultureCode, Guid? marker, int pageSize)
    {
      var items = DataTypePropertiesQuery.Execute(new EntityPropertiesQueryArgs {EntityGuid = entityGuid, CultureCode = cultureCode, Marker = marker, PageSize = pageSize}).Items;
      // entityType is not used here; the query receives only the entity guid, culture and paging
      // values.
      return items.Select(x => new DynamicProperty()
      {
        DefinitionFieldGuid = x.DefinitionFieldGuid,
        DisplayName = x.DisplayName,
        Value = x.Value,
        DataTypeGuid = x.DataTypeGuid
      }).ToList();
    }
  }
}
