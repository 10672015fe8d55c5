/*
 * Groups custom property values for several products in one result. Items is a list of
 * DynamicPropertyBase, while the nested Item describes one product's value for one definition
 * field, with ProductGuid linking it back to its product.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using ZenvaLix.Api;

namespace ZenvaLix.Catalog.Models
{
  /// <summary>
  /// Custom property values for several products. ProductGuid on each item tells which product it
  /// belongs to.
  /// </summary>
  public class ProductsPropertiesQueryResult
  {
    public ProductsPropertiesQueryResult()
    {
      Items = new List<DynamicPropertyBase>();
      Properties = new Dictionary<string, object>();
    }

    public List<DynamicPropertyBase> Items { get; set; }
    public Dictionary<string, object> Properties { get; set; }

    public class Item
    {
      public Item()
      {
        Properties = new Dictionary<string, object>();
      }

      public Guid ProductGuid { get; set; }
      public string Value { get; set; }
      public Guid DefinitionFieldGuid { get; set; }
      public Dictionary<string, object> Properties { get; set; }
      public string Name { get; set; }
      /// <summary>
      /// Selected is not set by the constructor and stays null until assigned, unlike Properties.
      /// </summary>
      public IList<Guid> Selected { get; set; }
      public string Editor { get; set; }
    }
  }
}
