/*
 * Empty internal class with no members in the definitions namespace.
 */
namespace ZenvaLix.EntitiesV2.Definitions
{
    class NamespaceDoc
    {
    }
}
