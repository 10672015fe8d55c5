using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Transactions.Payments
{
    /// <summary>
    /// This is an abstraction of a payment window, it provides common functionality for payment windows that
    /// accepts full page refreshes for communicating whether a transaction is successful.
    /// </summary>
    public interface IPaymentWindow : IPaymentMethodService
    {
        /// <summary>
        /// Renders the provider page; the result arrives later through a full page refresh that
        /// ends in ProcessCallback.
        /// </summary>
        string RenderPage(PaymentRequest paymentRequest);
        void ProcessCallback(Payment payment);
    }
}
