/*
 * Input for a page of one product's properties, using a marker and Limit instead of PageSize.
 */
using System;

namespace ZenvaLix.Catalog.Models
{
  public class ProductPropertiesQueryArgs
  {
    public string CultureCode { get; set; }
    public Guid ProductGuid { get; set; }
    public Guid? Marker { get; set; }
    public int Limit { get; set; }
    public bool IsVariant { get; set; }
  }
}
