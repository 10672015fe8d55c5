/*
 * Fourteen payment event kinds, numbered from zero in declaration order.
 */
namespace ZenvaLix.Transactions.Payments.Adyen
{
  public enum PaymentEvent
  {
    /// <summary>
    /// Inserting a member before the end renumbers every member after it.
    /// </summary>
    Authorization,
    Cancellation,
    Refund,
    CancelOrRefund,
    Capture,
    RefundedReversed,
    CaptureFailed,
    RefundFailed,
    RequestForInformation,
    NotificationOfChargeback,
    AdviceOfDebit,
    Chargeback,
    ChargebackReversed,
    ReportAvailable,
  }
}
