/*
 * Contract for fetching one page of dynamic properties, with their values, for an entity of a
 * given type.
 */
using System;
using System.Collections.Generic;
using ZenvaLix.Catalog.Models;

namespace ZenvaLix.Catalog
{
  public interface IDynamicPropertiesService
  {
    IList<DynamicProperty> GetDynamicPropertiesForType(string entityType, Guid entityGuid, string cultureCode, Guid? marker, int pageSize);
  }
}
