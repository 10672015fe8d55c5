/*
 * Declares an empty internal class with no members in ZenvaLix.Transactions.
 */
using System.Runtime.CompilerServices;

namespace ZenvaLix.Transactions
{
	class NamespaceDoc
	{
	}
}
