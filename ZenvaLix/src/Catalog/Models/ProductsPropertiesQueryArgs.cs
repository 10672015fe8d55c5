/*
 * Input for the properties of several products at once, paged by marker and Limit, with a sort
 * string and a variant flag.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Catalog.Models
{
  public class ProductsPropertiesQueryArgs
  {
    public List<Guid> ProductGuids { get; set; }
    public string CultureCode { get; set; }
    public Guid? Marker { get; set; }
    public int Limit { get; set; }
    public string Sort { get; set; }
    public bool IsVariant { get; set; }
  }
}
