/*
 * Filters and pages a product list: an optional category, product and catalog guids, a search
 * term, whether variants are included, a start index, a limit and a sort string.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Catalog.Models
{
  public class ProductsBuiltInPropertiesQueryArgs
  {
    public Guid? CategoryGuid { get; set; }
    public Guid? ProductGuid { get; set; }
    public IList<Guid> ProductCatalogGuids { get; set; }
    public bool IncludeVariants { get; set; }
    public string SearchTerm { get; set; }
    public string CultureCode { get; set; }
    public int StartAtIndex { get; set; }
    public int Limit { get; set; }
    public string Sort { get; set; }
  }
}
