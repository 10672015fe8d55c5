/*
 * Empty internal class with no members or behavior.
 */
namespace ZenvaLix.Pipelines
{
	class NamespaceDoc
	{
	}
}
