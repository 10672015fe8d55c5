/*
 * Gives names to fixed integer order and refund status codes.
 */
namespace ZenvaLix.Transactions.Payments.GlobalCollect
{
    /// <summary>
    /// Values are explicit and gapped, so casting another integer yields an unnamed value that
    /// Enum.IsDefined rejects.
    /// </summary>
    public enum GlobalCollectOrderStatus
    {
        OrderCreated = 0,
        RefundCreated = 5,
        OrderWithAttempt = 10,
        RefundFailed = 15,
        OrderWithSuccessfulAttempt = 20,
        OrderSuccessful = 40,
        RefundSuccessful = 45,
        OrderOpen = 60,
        EndedByMerchant = 90,
        EndedAutomatically = 91,
        RejectedByMerchant = 98,
        CancelledByMerchant = 99
    }
}
