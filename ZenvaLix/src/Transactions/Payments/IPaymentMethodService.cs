using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Transactions.Payments
{
    /// <summary>
    /// Lifecycle of one payment: request, process, acquire or cancel, with a fee calculation.
    /// </summary>
    public interface IPaymentMethodService
    {
        string Name { get; set; }

        /// <summary>
        /// This method will register the payment method PaymentStatus as a new status and return the associated Payment object.
        /// </summary>
        Payment RequestPayment(PaymentRequest request);

        Payment ProcessPaymentRequest(PaymentRequest request);

        /// <summary>
        /// Acquire captures a payment that was authorised earlier.
        /// </summary>
        Payment AcquirePayment(Payment paymentToAcquire);

        Payment CancelPayment(Payment paymentToCancel);

        /// <summary>
        /// The fee is worked out from the request alone, before any payment exists.
        /// </summary>
        Money CalculatePaymentFee(PaymentRequest request);
    }
}
