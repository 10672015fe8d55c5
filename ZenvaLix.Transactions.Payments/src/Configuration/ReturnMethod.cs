/*
 * Three return methods with implicit values: GetOnlyMethod 0, GetMethod 1, PostMethod 2.
 */
namespace ZenvaLix.Transactions.Payments.Configuration
{
    public enum ReturnMethod
    {
        GetOnlyMethod,
        GetMethod,
        PostMethod
    }
}
