/*
 * Returns a page of products as ProductBase values together with a TotalCount and a Properties
 * bag. Its nested Item and Definition types describe a product row with SKUs, descriptions, image
 * and thumbnail references, definition and URL.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using ZenvaLix.Api;

namespace ZenvaLix.Catalog.Models
{
  public class ProductsBuiltInPropertiesQueryResult
  {
    public ProductsBuiltInPropertiesQueryResult()
    {
      Properties = new Dictionary<string, object>();
            // Items starts empty, so a page with no products is an empty list rather than null.
            Items = new List<ProductBase>();
    }

    public IDictionary<string, object> Properties { get; set; }
    public IList<ProductBase> Items { get; set; }
    public int TotalCount { get; set; }

      /// <summary>
      /// Items is typed as ProductBase, so this nested Item class is not the element type of the
      /// list above.
      /// </summary>
      public class Item
      {
          public string Sku { get; set; }
          public string VariantSku { get; set; }
          public string Name { get; set; }
          public string DisplayName { get; set; }
          public string CreatedBy { get; set; }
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
          /// <summary>
          /// Refers to the nested Definition class below, which carries only a name and a guid.
          /// </summary>
          public Definition Definition { get; set; }
          public int ProductId { get; set; }
          public int ParentCategoryId { get; set; }
          public string ProductUrl { get; set; }
      }

      public class Definition
      {
          public string Name { get; set; }
          public Guid Guid { get; set; }
          
      }
  }
}
