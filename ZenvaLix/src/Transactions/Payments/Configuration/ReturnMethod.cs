/*
 * No explicit values, so members count from 0 in order, and GetOnlyMethod is the default.
 */
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Transactions.Payments.Configuration
{
    public enum ReturnMethod
    {
        GetOnlyMethod,
        GetMethod,
        PostMethod
    }
}
