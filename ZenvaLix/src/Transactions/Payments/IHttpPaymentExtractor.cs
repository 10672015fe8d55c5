/*
 * Turns a System.Web HttpRequest into a Payment through one Extract method.
 */
using System.Web;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Transactions.Payments
{
    public interface IHttpPaymentExtractor
    {
        Payment Extract(HttpRequest httpRequest);
    }
}
