/*
 * Gives a redirect URL string for a given Payment through one method.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Transactions.Payments
{
    public interface IRequireRedirect
    {
        string GetRedirectUrl(Payment payment); 
    }
}
