/*
 * Adds an unsigned Slop setting to PartialQuery; ToString shows only a label and the field.
 */
using Lucene.Net.Search;

namespace ZenvaLix.Search.Lucene.Queries
{
	public class PartialFullTextQuery : PartialQuery
	{
		public uint Slop { get; set; }

		public override string ToString(string field)
		{
			return "FullText Partial: " + field;
		}
	}
}
