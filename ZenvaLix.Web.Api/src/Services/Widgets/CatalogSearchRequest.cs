/*
 * ServiceStack request carrying a single search term, declared to return a SearchResult.
 */
using ServiceStack.ServiceHost;
using ZenvaLix.Web.Api.Model;

namespace ZenvaLix.Web.Api.Services.Widgets
{
    [Route("/Widgets/Catalog/Search")]
    public class CatalogSearchRequest : IReturn<SearchResult>
    {
        public string SearchTerm { get; set; }
    }
}
