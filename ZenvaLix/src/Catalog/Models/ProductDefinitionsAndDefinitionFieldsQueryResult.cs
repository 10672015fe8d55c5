/*
 * Describes product definitions as a tree: each item is a definition holding its fields, and each
 * field holds its editor, label, validation, data type and selectable options.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using ZenvaLix.Api;

namespace ZenvaLix.Catalog.Models
{
  public class ProductDefinitionsAndDefinitionFieldsQueryResult
  {
    public ProductDefinitionsAndDefinitionFieldsQueryResult()
    {
      Items = new List<Item>();
      Properties = new Dictionary<string, object>();
    }

    public IList<Item> Items { get; set; }
    public IDictionary<string, object> Properties { get; set; }

    public class Item
    {
      public Item()
      {
        // Each item starts with an empty DefinitionFields list, and each field starts with an
        // empty Options list, so walking the tree needs no null checks unless a setter assigns
        // null.
        DefinitionFields = new List<DefinitionField>();
      }

      public IList<DefinitionField> DefinitionFields { get; set; }
      public string DefinitionName { get; set; }
      public Guid DefinitionGuid { get; set; }
      public int DefinitionId { get; set; }
    }

    public class DefinitionField
    {
      public DefinitionField()
      {
        Options = new List<Option>();
      }

      public string Editor { get; set; }
      public string Label { get; set; }
      public Guid DefinitionFieldGuid { get; set; }
      public bool Required { get; set; }
      public string ValidationExpression { get; set; }
      public string Name { get; set; }
      public bool Multilingual { get; set; }
      /// <summary>
      /// Typed as IEnumerable, so callers can read the options through this property but cannot add
      /// to them without a cast.
      /// </summary>
      public IEnumerable<Option> Options { get; set; }
      public Guid DataTypeGuid { get; set; }
      public Guid DefinitionGuid { get; set; }
      public string Description { get; set; }
      public bool IsVariantProperty { get; set; }
    }

    public class Option
    {
      public string Label { get; set; }
      public Guid Guid { get; set; }
    }
  }
}
