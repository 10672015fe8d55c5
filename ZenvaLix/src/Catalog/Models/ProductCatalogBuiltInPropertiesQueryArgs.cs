/*
 * Input for one product catalog's built-in properties in a given culture.
 */
using System;

namespace ZenvaLix.Catalog.Models
{
  public class ProductCatalogBuiltInPropertiesQueryArgs
  {
    public Guid ProductCatalogGuid { get; set; }
    public string CultureCode { get; set; }
  }
}
