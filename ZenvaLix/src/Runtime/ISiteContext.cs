using System.Globalization;

namespace ZenvaLix.Runtime
{

    /// <summary>
    /// Bundles the catalog context, the order context and the current culture for a request.
    /// </summary>
    public interface ISiteContext
    {
        /// <summary>
        /// Gets the catalog.
        /// </summary>
        /// <value>
        /// The catalog.
        /// </value>
        ICatalogContext CatalogContext { get; }

        /// <summary>
        /// Gets the order.
        /// </summary>
        /// <value>
        /// The order.
        /// </value>
        IOrderContext OrderContext { get; }

        /// <summary>
        /// Gets the current culture.
        /// </summary>
        /// <value>
        /// The current culture.
        /// </value>
        CultureInfo CurrentCulture { get; }
    }
}
