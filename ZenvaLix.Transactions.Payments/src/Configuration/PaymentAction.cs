/*
 * Three payment actions with implicit values: Sale 0, Authorization 1, Order 2.
 */
namespace ZenvaLix.Transactions.Payments.Configuration
{
    public enum PaymentAction
    {
        Sale,
        Authorization,
        Order
    }
}
