/*
 * Search model for a product or variant, holding identifiers, display text, image URLs and unit
 * prices. Its links to categories, variants, related products and price groups are stored as lists
 * of Guids. A variant points back to its product through ParentProduct, and UrlService checks a
 * product's Variants list before it builds any variant URL.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenvaLix.Search.Models
{
    public class Product : Model
    {
        public Product()
        {
        }

        public ProductType ProductType { get; set; }
        
        public Guid ProductDefinition { get; set; }
        
        public Guid? ParentProduct { get; set; }
        
        public string Sku { get; set; }
        
        public string VariantSku { get; set; }
        
        public string Name { get; set; }
        
        public bool AllowOrdering { get; set; }
        
        public double? Rating { get; set; }

        public string ThumbnailImageUrl { get; set; }
        
        public string PrimaryImageUrl { get; set; }
        
        public IList<Guid> Categories { get; set; }
        
        public IList<Guid> RelatedProducts { get; set; }
        
        /// <summary>
        /// UrlService needs this list to be non-null and to contain the variant's Guid before it
        /// builds a variant URL. If the list is null, Contains throws a NullReferenceException.
        /// </summary>
        public IList<Guid> Variants { get; set; }
        
        public IList<Guid> PriceGroups { get; set; }
        
        public string DisplayName { get; set; }

        public string ShortDescription { get; set; }

        public string LongDescription { get; set; }

        public IDictionary<string, decimal> UnitPrices { get; set; }

        public string Slug { get; set; }

        /// <summary>
        /// Used for getting variant properties on all variants, if applicable.
        /// </summary>
        public List<KeyValuePair<string, object>> VariantsProperties { get; set; }
    }
}
