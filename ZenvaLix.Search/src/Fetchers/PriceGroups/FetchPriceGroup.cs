/*
 * Price group row read from the batch query, plus an integer Id.
 */
using ZenvaLix.Search.Models;

namespace ZenvaLix.Search.Fetchers.PriceGroups
{
    public class FetchPriceGroup : PriceGroup
    {
        public int Id { get; set; }
    }
}
