/*
 * Exposes the current client's state: catalog group, basket, login status, member id and name, IP
 * address and customer.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Xslt
{
    public interface IClientContext
    {
        ProductCatalogGroup CurrentProductCatalogGroup { get; }

        Basket GetBasket(bool create);

        bool IsLoggedIn { get; }

        string CurrentMemberId { get; }

        string CurrentMemberName { get; }

        string IpAddress { get; }

        /// <summary>
        /// Despite the Try prefix it returns a Customer directly, with no bool result.
        /// </summary>
        Customer TryGetCustomer();
    }
}
