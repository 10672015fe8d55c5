/*
 * One page of countries and the token that asks for the next page.
 */
using System.Collections.Generic;

namespace ZenvaLix.Headless.Domain
{
    public class CountriesOutput 
    {
        public IReadOnlyCollection<CountryOutput> Countries { get; set; }
        public string NextPagingToken { get; set; }
    }
}
