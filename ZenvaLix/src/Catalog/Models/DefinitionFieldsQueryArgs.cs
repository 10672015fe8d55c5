/*
 * Input for paging through a definition's fields, with entity property values supplied as a lookup
 * keyed by Guid.
 */
using System;

namespace ZenvaLix.Catalog.Models
{
  public class DefinitionFieldsQueryArgs
  {
    public Guid DefinitionGuid { get; set; }
    public string UserCultureCode { get; set; }
    public Guid? Marker { get; set; }
    public int PageSize { get; set; }
    public System.Linq.ILookup<Guid, EntityPropertiesQueryResult.Item> PropertyValues { get; set; }
  }
}
