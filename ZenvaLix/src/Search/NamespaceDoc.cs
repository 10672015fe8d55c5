/*
 * Grants the listed test assemblies access to this assembly's internal types and declares an empty
 * NamespaceDoc class.
 */
using System.Runtime.CompilerServices;
using ZenvaLix.Documents;

[assembly: InternalsVisibleTo("ZenvaLix.Search.Tests.Integration")]
[assembly: InternalsVisibleTo("ZenvaLix.Search.Tests.Unit")]
[assembly: InternalsVisibleTo("Elasticsearch.Indexing.Tests.Integration")]
[assembly: InternalsVisibleTo("ZenvaLix.Search.Tests")]
namespace ZenvaLix.Search
{

	class NamespaceDoc
	{
	}
}
