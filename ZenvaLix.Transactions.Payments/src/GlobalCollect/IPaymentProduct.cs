/*
 * Exposes a payment product's identity, method, currency, logo, order type and optional amount
 * limits, read-only.
 */
namespace ZenvaLix.Transactions.Payments.GlobalCollect
{
    public interface IPaymentProduct
    {
        string PaymentMethodName { get; }
        int PaymentProductId { get; }
        string PaymentProductName { get; }
        /// <summary>
        /// Both limits are nullable, so a product may have no minimum or maximum.
        /// </summary>
        long? MinimumAmount { get; }
        long? MaximumAmount { get; }
        string CurrencyCode { get; }
        int OrderTypeIndicator { get; }
        string PaymentProductLogo { get; }
    }
}
