/*
 * Holds no code; only an empty internal class in the payments namespace.
 */
namespace ZenvaLix.Transactions.Payments
{
    internal class NamespaceDoc
    {
    }
}
