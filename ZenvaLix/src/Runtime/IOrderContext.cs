using System;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Runtime
{
    /// <summary>
    /// Order context - providing access to a shopping basket if it exists.
    /// 
    /// The API will not automatically create the shopping basket. Use TryCreate
    /// to create a shopping basket.
    /// 
    /// When creating a shopping basket with a specified CurrencyUid, the code is merely
    /// used to set the CurrencyUId, and it will no perform any static type checking
    /// what-so-ever.
    /// </summary>
    public interface IOrderContext
    {
        /// <summary>
        /// Determines if the user has a current basket
        /// </summary>
        bool HasBasket { get; }

        /// <summary>
        /// Attempts to fetch a shopping basket for the users current culture.
        /// 
        /// The API will return null if a shopping basket is not found.
        /// </summary>
        /// <returns></returns>        
        Basket GetBasket();

        /// <summary>
        /// Attempts to fetch a shopping basket for the users current culture and optionally create it.
        /// </summary>
        /// <param name="create">If true - if basket is not found, it will be created.</param>
        /// <returns></returns>
        Basket GetBasket(bool create);

        /// <summary>
        /// Gets the basket based on the basket id.
        /// </summary>
        /// <param name="basketId">The basket id.</param>
        /// <returns></returns>
        Basket GetBasket(Guid basketId);

        /// <summary>
        /// Clears the basket information.
        /// </summary>
        void ClearBasketInformation();

        /// <summary>
        /// Creates a new basket in user sessions.
        /// If a previous basket exists it will be overwritten.
        /// 
        /// If no currency is set, the currency with the lowest SortOrder
        /// will be used. In Zenvalix 3 and older, the default was dkk.
        /// </summary>
        /// <param name="currency">The currency.</param>
        /// <returns>
        /// Returns a basket for the corresponding culture.
        /// </returns>
        Basket NewBasket(Currency currency);
    }
}
