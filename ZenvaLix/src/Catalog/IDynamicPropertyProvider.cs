/*
 * Contract for a per-type source of dynamic properties: Supports says whether it handles a type
 * name, and GetPropertiesWithValues fetches a page.
 */
using System;
using System.Collections.Generic;
using ZenvaLix.Catalog.Models;

namespace ZenvaLix.Catalog
{
  public interface IDynamicPropertyProvider
  {
    bool Supports(string entityType);
    IList<DynamicProperty> GetPropertiesWithValues(string entityType, Guid entityGuid, string cultureCode, Guid? marker, int pageSize);
  }
}
