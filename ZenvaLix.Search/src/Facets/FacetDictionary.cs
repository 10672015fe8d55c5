/*
 * Maps a facet name to its value strings; adds no members.
 */
using System.Collections.Generic;

namespace ZenvaLix.Search.Facets
{
    public class FacetDictionary : Dictionary<string, IEnumerable<string>>
    {
        
    }
}
