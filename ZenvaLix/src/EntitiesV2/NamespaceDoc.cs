/*
 * An empty internal class with no members or behaviour.
 */
namespace ZenvaLix.EntitiesV2
{
    internal class NamespaceDoc
    {
    }
}
