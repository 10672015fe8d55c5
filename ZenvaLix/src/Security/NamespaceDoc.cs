/*
 * Namespace holder for the security role services.
 */
namespace ZenvaLix.Security
{
    internal class NamespaceDoc {}
}
