/*
 * Holds a product document with identifiers and SKUs, display and ordering flags, audit fields,
 * rating, nested variants, related product ids, category ids, prices and a culture-keyed property
 * list.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Documents
{
    public class Product
    {
        /// <summary>
        /// Every collection starts empty, so a new product has no variants, prices, related
        /// products or categories rather than null lists.
        /// </summary>
        public Product()
        {
            Variants = new List<Product>();
            Prices = new Dictionary<String, decimal>();
            RelatedProductIds = new List<string>();

            Properties = new PropertyList();

            CategoryIds = new List<Int32>();
        }

        public int Id { get; set; }

        public virtual Guid Guid { get; set; }

        public String ProductDefinition { get; set; }

        public String ThumbnailImageUrl { get; set; }

        public String PrimaryImageUrl { get; set; }

        public string Sku { get; set; }

        public String VariantSku { get; set; }

        public String Name { get; set; }

        public Boolean DisplayOnSite { get; set; }

        public Decimal Weight { get; set; }

        public Boolean AllowOrdering { get; set; }

        public String ModifiedBy { get; set; }

        public DateTime ModifiedOn { get; set; }

        public DateTime CreatedOn { get; set; }

        public String CreatedBy { get; set; }

        public Double Rating { get; set; }

        public IList<Product> Variants { get; set; }

        public IList<String> RelatedProductIds { get; set; }

        public PropertyList Properties { get; set; }

        /// <summary>
        /// Adding an existing key with Add throws, while assigning through the indexer overwrites
        /// the earlier amount.
        /// </summary>
        public Dictionary<string, Decimal> Prices { get; set; }

        public IList<Int32> CategoryIds { get; set; } 
    }
}
