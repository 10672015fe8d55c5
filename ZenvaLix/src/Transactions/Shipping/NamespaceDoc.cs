/*
 * Holds no code; only an empty internal class in the shipping namespace.
 */
namespace ZenvaLix.Transactions.Shipping
{
    internal class NamespaceDoc
    {
    }
}
