/*
 * Builds a callback URL string from a given url and a Payment.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Web
{
    public interface ICallbackUrl
    {
        string GetCallbackUrl(string url, Payment payment);
    }
}
