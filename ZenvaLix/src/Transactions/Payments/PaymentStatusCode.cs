namespace ZenvaLix.Transactions.Payments
{

    /// <summary>
    /// Provider status codes start at 10000001; values 6 and 7 in that range are unused.
    /// ExternalPending marks a payment created for an external payment window and not yet
    /// answered by its callback.
    /// </summary>
    public enum PaymentStatusCode
    {
        New = 1,
        ExternalPending = 2,
        PendingAuthorization = 10000001,
        Authorized = 10000002,
        Acquired = 10000003,
        Cancelled = 10000004,
        Refunded = 10000005,
        Declined = 10000008,
        AcquireFailed = 10000009
    }
}
