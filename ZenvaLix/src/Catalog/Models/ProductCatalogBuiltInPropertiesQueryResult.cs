/*
 * Carries a product catalog's built-in fields and its definition. It also holds the catalog's
 * price groups in three forms (the allowed list, the default group and the full set) plus a
 * Properties bag.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using ZenvaLix.Api;

namespace ZenvaLix.Catalog.Models
{
  public class ProductCatalogBuiltInPropertiesQueryResult
  {
    public ProductCatalogBuiltInPropertiesQueryResult()
    {
      Properties = new Dictionary<string, object>();
      // Properties and AllowedPriceGroups start empty; Definition, DefaultPriceGroup and
      // AllPriceGroups have no default and stay null until set.
      AllowedPriceGroups = new List<PriceGroup>();
    }

    public IDictionary<string, object> Properties { get; set; }
    public string Name { get; set; }
    public string CreatedBy { get; set; }
    public DateTime CreatedOn { get; set; }
    public string ModifiedBy { get; set; }
    public DateTime ModifiedOn { get; set; }
    public bool DisplayOnWebsite { get; set; }
    public bool ShowPricesIncludingVAT { get; set; }
    public int SortOrder { get; set; }
    public string DisplayName { get; set; }
    public IList<PriceGroup> AllowedPriceGroups { get; set; }
    public DefinitionDTO Definition { get; set; }
    public PriceGroup DefaultPriceGroup { get; set; }
    public PriceGroup[] AllPriceGroups { get; set; }

    public class DefinitionDTO
    {
      public string Name { get; set; }
      public Guid Guid { get; set; }
    }

    public class PriceGroup
    {
      public string Name { get; set; }
      public Guid Guid { get; set; }
    }
  }
}
