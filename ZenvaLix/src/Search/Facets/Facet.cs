using System.Collections.Generic;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Runtime;

namespace ZenvaLix.Search.Facets
{
	/// <summary>
	/// Name identifies the facet and DisplayName is for showing it. FacetValues holds one hit count
	/// per value.
	/// </summary>
	public class Facet
	{
		public string Name { get; set; }
		public string CultureCode { get; set; }
		public string DisplayName { get; set; }
		public uint TotalCount { get; set; }
		public IList<FacetValue> FacetValues { get; set; }
	}

	/// <summary>
	/// Facets ? value ? hits
	/// 
	/// Brands Sony 12
	///        BrandX  5
	/// 
	/// Screen size () 
	///              10
	///              12
	///              15
	/// 
	/// The same value may show up with different hits accross facets
	/// </summary>

	public class FacetValue
	{
		public string Value { get; set; }
		public int Hits { get; set; }
		public uint Count { get; set; }
		
	}


	/// <summary>
	/// Adds numeric ranges to a facet, next to the usual values and hit counts.
	/// </summary>
	public class RangeFacet : Facet
	{
		public IList<Range> Ranges { get; set; }
		
	}
}
