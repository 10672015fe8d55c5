/*
 * Defines three SagePay enums: status codes, field codes and transaction types. None sets explicit
 * values, so each member is numbered from zero in declaration order.
 */
namespace ZenvaLix.Transactions.Payments.SagePay
{
    public enum SagePayStatusCode
    {
        Ok,
        Malformed,
        Invalid,
        Unknown,
        Error,
        Abort,
        Registered,
        Rejected,
        Authenticated
    }
    public enum FieldCode
    {
        VPSTxId,
        TxAuthNo,
        SecurityKey
    }
    public enum SagePayTransactionType
    {
        PAYMENT,
        AUTHENTICATE,
        DEFERRED
    }
}
