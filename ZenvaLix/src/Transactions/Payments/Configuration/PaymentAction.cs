/*
 * Payment actions with explicit values; Sale is 0, so it is the enum's default.
 */
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Transactions.Payments.Configuration
{
    public enum PaymentAction
    {
        Sale = 0,
        Authorization = 1,
        Order = 2
    }
}
