/*
 * Empty internal class that declares no members and holds no state.
 */
namespace ZenvaLix.Documents.Definitions
{
    internal class NamespaceDoc
    {
    }
}
