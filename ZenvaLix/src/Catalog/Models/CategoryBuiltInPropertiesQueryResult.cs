/*
 * Carries a category's built-in fields, its media reference, and the name and guid of its
 * definition, plus an open Properties bag for extra values.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using ZenvaLix.Api;

namespace ZenvaLix.Catalog.Models
{
  public class CategoryBuiltInPropertiesQueryResult
  {
    public CategoryBuiltInPropertiesQueryResult()
    {
      // Properties starts empty rather than null, so callers can add to it directly; Definition
      // has no such default and stays null until set.
      Properties = new Dictionary<string, object>();
    }

    public IDictionary<string, object> Properties { get; set; }
    public string Name { get; set; }
    public string CreatedBy { get; set; }
    public DateTime CreatedOn { get; set; }
    public string ModifiedBy { get; set; }
    public DateTime ModifiedOn { get; set; }
    public bool DisplayOnWebsite { get; set; }
    public int SortOrder { get; set; }
    public string DisplayName { get; set; }
    public string Description { get; set; }
    public string MediaUrl { get; set; }
    public string MediaName { get; set; }
    public string MediaId { get; set; }

      public DefinitionDTO Definition { get; set; }

      public class DefinitionDTO
      {
          public string Name { get; set; }
          public Guid Guid { get; set; }
      }
  }
}
