/*
 * Holds a decimal From and To pair used by range facets.
 */
namespace ZenvaLix.Search.Facets
{
	public class Range
	{
		public decimal From { get; set; }
		public decimal To { get; set; }
	}
}
