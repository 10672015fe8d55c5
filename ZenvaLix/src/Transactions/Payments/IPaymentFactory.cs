/*
 * Creates a Payment entity from a PaymentRequest through one CreatePayment method.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Runtime;

namespace ZenvaLix.Transactions.Payments
{
    public interface IPaymentFactory
    {
        Payment CreatePayment(PaymentRequest request);
    }
}
