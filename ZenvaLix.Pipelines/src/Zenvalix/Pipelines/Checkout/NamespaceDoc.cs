/*
 * Declares an empty internal class with no members in this namespace.
 */
namespace ZenvaLix.Pipelines.Checkout
{
    internal class NamespaceDoc
    {
    }
}
