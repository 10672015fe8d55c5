/*
 * Input for a paged entity-properties query: the entity, culture, optional definition, a marker to
 * continue from, and a page size.
 */
using System;

namespace ZenvaLix.Catalog.Models
{
  public class EntityPropertiesQueryArgs
  {
    public Guid EntityGuid { get; set; }
    public string CultureCode { get; set; }
    public Guid DefinitionGuid { get; set; }
    public Guid? Marker { get; set; }
    public int PageSize { get; set; }
  }
}
