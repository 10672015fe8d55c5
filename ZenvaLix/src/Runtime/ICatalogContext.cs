using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Runtime
{

    /// <summary>
    /// Provides information about the current catalog and category.
    /// </summary>
    public interface ICatalogContext
    {
        /// <summary>
        /// Gets or sets the current catalog group.
        /// </summary>
        /// <value>
        /// The current catalog group.
        /// </value>
        ProductCatalogGroup CurrentCatalogGroup { get; set; }

        /// <summary>
        /// Gets or sets the current catalog.
        /// </summary>
        /// <value>
        /// The current catalog.
        /// </value>
        ProductCatalog CurrentCatalog { get; set; }

        /// <summary>
        /// Gets or sets the current category.
        /// </summary>
        /// <value>
        /// The current category.
        /// </value>
        Category CurrentCategory { get; set; }

        /// <summary>
        /// Gets or sets the current product.
        /// </summary>
        /// <value>
        /// The current product.
        /// </value>
        Product CurrentProduct { get; set; }

        /// <summary>
        /// Gets or sets the current categories - this is the full breadcrumb.
        /// </summary>
        /// <value>
        /// The current categories.
        /// </value>
        ICollection<Category> CurrentCategories { get; set; }

        /// <summary>
        /// Gets or sets the current price group.
        /// </summary>
        /// <value>
        /// The current price group.
        /// </value>
        PriceGroup CurrentPriceGroup { get; set; }
    }
}
