using System;
using System.Collections.Generic;

namespace ZenvaLix.Documents
{
    /// <summary>
    /// Represents a product in zenvaLix. A product is the entity the customer think about as an individula thing. It has all the properties like name, description and sku that nicely represent a product.
    /// Most fields are empty, ready for you to populat, but the Guid and the CreatedOn fields are as the others - reserved by the system.
    /// </summary>
	public class Product
	{
        /// <summary>
        /// Default constructor.
        /// </summary>
	    public Product()
        {
            // Every collection starts empty rather than null. Serializers and callers can rely on
            // that until a setter replaces one.
            Variants = new List<Product>();
            // The key is a string and the value is the amount.
            Prices = new Dictionary<string, decimal>();
            RelatedProductIds = new List<string>();
            Properties = new PropertyList();
            CategoryIds = new List<int>();
        }

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>The ID.</value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the GUID.
        /// </summary>
        /// <value>The GUID.</value>
        public virtual Guid Guid { get; set; }
        
        /// <summary>
        /// Gets or sets the product definition.
        /// </summary>
        /// <value>The product definition.</value>
		public string ProductDefinition { get; set; }

        /// <summary>
        /// Gets or sets the thumbnail image URL.
        /// </summary>
        /// <value>The thumbnail image URL.</value>
		public string ThumbnailImageUrl { get; set; }

        /// <summary>
        /// Gets or sets the primary image URL.
        /// </summary>
        /// <value>The primary image URL.</value>
        public string PrimaryImageUrl { get; set; }

        /// <summary>
        /// Gets or sets the SKU.
        /// </summary>
        /// <value>The SKU.</value>
		public string Sku { get; set; }

        /// <summary>
        /// Gets or sets the variant SKU.
        /// </summary>
        /// <value>The variant SKU.</value>
        public string VariantSku { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
		public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [display on site].
        /// </summary>
        /// <value><c>true</c> if [display on site]; otherwise, <c>false</c>.</value>
		public bool DisplayOnSite { get; set; }

        /// <summary>
        /// Gets or sets the weight.
        /// </summary>
        /// <value>The weight.</value>
        public decimal Weight { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [allow ordering].
        /// </summary>
        /// <value><c>true</c> if [allow ordering]; otherwise, <c>false</c>.</value>
		public bool AllowOrdering { get; set; }

        /// <summary>
        /// Gets or sets the modified by.
        /// </summary>
        /// <value>The modified by.</value>
		public string ModifiedBy { get; set; }

        /// <summary>
        /// Gets or sets the modified on.
        /// </summary>
        /// <value>The modified on.</value>
		public DateTime ModifiedOn { get; set; }

		/// <summary>
		/// Gets or sets the created on.
		/// </summary>
		/// <value>The created on.</value>
		public DateTime CreatedOn { get; set; }

		/// <summary>
		/// Gets or sets the created by.
		/// </summary>
		/// <value>The created by.</value>
        public string CreatedBy { get; set; }

        /// <summary>
        /// Rating 0 -> 1
        /// </summary>
		public double Rating { get; set; }

        /// <summary>
        /// Get or set variants.
        /// </summary>
        /// <value>
        /// The variants.
        /// </value>
        public IList<Product> Variants { get; set; }

        /// <summary>
        /// Get or sets list of related product ids.
        /// </summary>
        /// <value>
        /// List of related product ids.
        /// </value>
        public IList<string> RelatedProductIds { get; set; }

        /// <summary>
        /// Gets or sets the properties.
        /// </summary>
        /// <value>The properties.</value>
        public PropertyList Properties { get; set; }

        /// <summary>
        /// Gets or sets the prices.
        /// </summary>
        /// <value>The prices.</value>
        public Dictionary<string, decimal> Prices { get; set; }

		/// <summary>
		/// Gets or sets the categories.
		/// </summary>
		/// <value>The categories.</value>
		public IList<int> CategoryIds { get; set; }
	}
}
