/*
 * One page of price groups and the token for the next page.
 */
using System.Collections.Generic;

namespace ZenvaLix.Headless.Domain
{
    public class PriceGroupsOutput
    {
        public string NextPagingToken { get; set; }
        public IReadOnlyCollection<PriceGroupOutput> PriceGroups { get; set; }
    }
}
