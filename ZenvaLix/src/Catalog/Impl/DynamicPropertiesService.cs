/*
 * Dispatches a request to a registered IDynamicPropertyProvider that accepts the entity type and
 * returns that provider's result unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Infrastructure.Components.Windsor;

namespace ZenvaLix.Catalog.Impl
{
  public class DynamicPropertiesService : IDynamicPropertiesService
  {
    [Mandatory]
    public IList<IDynamicPropertyProvider> DynamicPropertyProviders { get; set; }

    public IList<DynamicProperty> GetDynamicPropertiesForType(string entityType, Guid entityGuid, string cultureCode, Guid? marker, int pageSize)
    {
      // LastOrDefault means that when several providers accept the same type, the one latest in
      // the injected list wins.
      var dynamicPropertyProvider =
        DynamicPropertyProviders.LastOrDefault(x => x.Supports(entityType));

      if (dynamicPropertyProvider == null)
      {
        // An unknown type fails here with an exception rather than returning an empty list.
        throw new NotSupportedException($"No provider supporting type {entityType} was found. Make sure that you have registered an {nameof(IDynamicPropertyProvider)} for the type.");
      }

      return dynamicPropertyProvider.GetPropertiesWithValues(entityType, entityGuid, cultureCode, marker, pageSize);
    }
  }
}
