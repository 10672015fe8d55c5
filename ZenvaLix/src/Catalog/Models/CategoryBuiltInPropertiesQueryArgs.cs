/*
 * Input for looking up a category's built-in properties in one culture.
 */
using System;

namespace ZenvaLix.Catalog.Models
{
  public class CategoryBuiltInPropertiesQueryArgs
  {
    public Guid CategoryGuid { get; set; }
    public string CultureCode { get; set; }
  }
}
