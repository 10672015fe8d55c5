/*
 * Carries the built-in fields of one product as a plain data object whose only logic is the
 * constructor creating the Properties dictionary. A product is identified here in three ways: the
 * Guid, the integer ProductId, and the Sku with VariantSku. Each image appears as three strings
 * (URL, name and id) for both the primary and the thumbnail image.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using ZenvaLix.Api;

namespace ZenvaLix.Catalog.Models
{
  /// <summary>
  /// Built-in fields of a single product. Properties starts empty. Definition is not initialised
  /// and can be null.
  /// </summary>
  public class ProductBuiltInPropertiesQueryResult
  {
    public IDictionary<string, object> Properties { get; set; }
    public string Sku { get; set; }
    public string VariantSku { get; set; }
    public string Name { get; set; }
    public string DisplayName { get; set; }
    public string CreatedBy { get; set; }
    /// <summary>
    /// CreatedOn and ModifiedOn are DateTime values, so unset they read as DateTime.MinValue, not
    /// null.
    /// </summary>
    public DateTime CreatedOn { get; set; }
    public string ModifiedBy { get; set; }
    public DateTime ModifiedOn { get; set; }
    public Guid Guid { get; set; }
    public bool DisplayOnWebsite { get; set; }
    public int SortOrder { get; set; }
    public string LongDescription { get; set; }
    public string ShortDescription { get; set; }
    public string PrimaryImageUrl { get; set; }
    public string PrimaryImageName { get; set; }
    public string PrimaryImageId { get; set; }
    public string ThumbnailImageUrl { get; set; }
    public string ThumbnailImageName { get; set; }
    public string ThumbnailImageId { get; set; }
    public ProductDefinition Definition { get; set; }
    /// <summary>
    /// Unset, ProductId and ParentCategoryId read as 0.
    /// </summary>
    public int ProductId { get; set; }
    public int ParentCategoryId { get; set; }

    public ProductBuiltInPropertiesQueryResult()
    {
      Properties = new Dictionary<string, object>();
    }

    /// <summary>
    /// Name and GUID of the product's definition.
    /// </summary>
    public class ProductDefinition
    {
      public string Name { get; set; }
      public Guid Guid { get; set; }
    }
  }
}
