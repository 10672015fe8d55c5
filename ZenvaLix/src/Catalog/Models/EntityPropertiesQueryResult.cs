/*
 * Result of the entity-properties query: a list of items that the data-type and catalog providers
 * copy into DynamicProperty, plus a Properties bag.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Catalog.Models
{
  public class EntityPropertiesQueryResult
  {
    public EntityPropertiesQueryResult()
    {
      // Initialized empty, so providers can Select over Items without a null check.
      Items = new List<Item>();
      Properties = new Dictionary<string, object>();
    }

    public IList<Item> Items { get; set; }
    public IDictionary<string, object> Properties { get; set; }

    public class Item
    {
      public string DisplayName { get; set; }
      public string Description { get; set; }
      public string Value { get; set; }
      public Guid DefinitionFieldGuid { get; set; }
      public bool Required { get; set; }
      public string ValidationExpression { get; set; }
      public Guid DataTypeGuid { get; set; }
      public bool Multilingual { get; set; }
    }
  }
}
