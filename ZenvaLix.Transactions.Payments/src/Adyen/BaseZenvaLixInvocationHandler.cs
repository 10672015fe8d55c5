/*
 * Declares three plain enums naming payment event kinds, authorization outcomes and modification
 * operations. No member has an explicit value, so each one's number is its position, starting at
 * zero.
 */
namespace ZenvaLix.Transactions.Payments.Adyen
{
    public enum PaymentEvent
    {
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
        ReportAvailable
    }

    public enum AuthorizationResult
    {
        Authorised,
        Refused,
        Cancelled,
        Pending,
        Error
    }

    /// <summary>
    /// Capture and Refund are 0 and 1 here but 4 and 2 in PaymentEvent, so converting between the
    /// two enums must go by name, not by number.
    /// </summary>
    public enum ModificationOperation
    {
        Capture,
        Refund,
        Cancel
    }
}
