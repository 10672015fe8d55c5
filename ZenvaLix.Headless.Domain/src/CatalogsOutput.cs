/*
 * One page of catalogs plus the token to pass back for the next page.
 */
using System.Collections.Generic;

namespace ZenvaLix.Headless.Domain
{
    public class CatalogsOutput 
    {
        public IReadOnlyCollection<CatalogOutput> Catalogs { get; set; }
        public string NextPagingToken { get; set; }
    }
}
