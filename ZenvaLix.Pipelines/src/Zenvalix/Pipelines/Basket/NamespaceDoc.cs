/*
 * Declares an empty internal class with no members in this namespace.
 */
namespace ZenvaLix.Pipelines.Basket
{
    internal class NamespaceDoc
    {
    }
}
