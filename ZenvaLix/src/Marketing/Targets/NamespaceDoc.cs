/*
 * Declares an empty internal class with no members in this namespace.
 */
namespace ZenvaLix.Marketing.Targets {
  internal class NamespaceDoc
  {
  }
}
