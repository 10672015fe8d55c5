/*
 * Holds one page of definition fields, each with its label, validation rules, data type and
 * current value, plus a Properties bag.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Catalog.Models
{
  public class DefinitionFieldsQueryResult
  {
    public DefinitionFieldsQueryResult()
    {
      // Both collections start empty, so a query with no matches still yields non-null Items and
      // Properties.
      Items = new List<Item>();
      Properties = new Dictionary<string, object>();
    }

    public List<Item> Items { get; set; }
    public IDictionary<string, object> Properties { get; set; }

    public class Item
    {
      public string DisplayName { get; set; }
      public string Description { get; set; }
      public bool Required { get; set; }
      public string ValidationExpression { get; set; }
      public Guid DefinitionFieldGuid { get; set; }
      public Guid DataTypeGuid { get; set; }
      public bool Multilingual { get; set; }
      public string Value { get; set; }
    }
  }
}
