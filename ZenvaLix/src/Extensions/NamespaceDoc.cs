/*
 * Empty internal class in this namespace, with no members or behavior.
 */
namespace ZenvaLix.Extensions
{
    internal class NamespaceDoc
    {}
}
