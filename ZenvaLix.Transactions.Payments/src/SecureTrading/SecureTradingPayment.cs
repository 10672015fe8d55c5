/*
 * Defines two enums with fixed numeric values, so any integer code cast to them must match these
 * numbers exactly.
 */
namespace ZenvaLix.Transactions.Payments.SecureTrading
{
    public enum SecureTradingSettlementStatus
    {
        PendingSettlement = 0, PendingSettlementManuallyOverridden = 1, Suspended = 2, Cancelled = 3, Settled = 100
    }
    public enum SecureTradingErrorCode
    {
        Success = 0, Declined = 70000
    }
}
