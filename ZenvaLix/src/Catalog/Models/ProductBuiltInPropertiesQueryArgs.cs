/*
 * Input for one product's built-in properties in a given culture, with a sort string.
 */
using System;

namespace ZenvaLix.Catalog.Models
{
  public class ProductBuiltInPropertiesQueryArgs
  {
    public Guid ProductGuid { get; set; }
    public string CultureCode { get; set; }
    public string Sort { get; set; }
  }
}
