/*
 * Searches products by name for a catalog widget and returns them as tree nodes with edit links.
 * Only products in a category of a non-deleted catalog that the user may see are kept. The name
 * search and the catalog filtering run separately and are joined in memory through category ids.
 * Suggestions are added only when the name search finds nothing, and the elapsed time is returned
 * in milliseconds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Web.Http;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.Infrastructure;
using ZenvaLix.Search;
using ZenvaLix.Security;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.Web.Models;

namespace ZenvaLix.SystemHttp.Controllers
{
    [RoutePrefix("zenvalixapi/Widgets")]
    [IsAuthenticated]
    public class ZenvalixWidgetCatalogController : ApiController
    {
        [Route("Catalog/Search")]
        public IHttpActionResult Post(CatalogSearchRequest request)
        {
            var sw = Stopwatch.StartNew();
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            var categoryTreeViews = ObjectFactory.Instance.Resolve<IRepository<CategoryTreeView>>();
            var fulltextSearch = ObjectFactory.Instance.Resolve<IFullTextSearchProductsByName>();
            var suggestOtherSearchTerms = ObjectFactory.Instance.Resolve<ISuggestOtherSearchTerms>();

            var allCatalogs = securityService.Filter<ProductCatalogRole, ProductCatalog>(ProductCatalog.All().Where(x => x.Deleted == false).ToList());
            var categoriesForCatalogs = categoryTreeViews.Select(new CategoryIdsInProductCatalogsQuery(allCatalogs)).ToList();
            var searchedProducts = fulltextSearch.SearchByName(request.SearchTerm).ToList();

            // A product is kept if any of its CategoryIds appears among the allowed category rows.
            // For example, a product in categories 4 and 9 is kept when only 9 is allowed, and
            // dropped when neither is allowed.
            var result = new SearchResult
            {
                Result = searchedProducts.Where(product => product.CategoryIds.Any(x => categoriesForCatalogs.Any(y => y.CategoryId == x))).Select(x => ConvertProductToNodeItem(x, categoriesForCatalogs)).ToList(),
                Suggestions = new string[] { }
            };

            // This tests the unfiltered hits, so a search whose hits are all filtered out returns
            // an empty Result with no suggestions.
            if (!searchedProducts.Any())
            {
                result.Suggestions = suggestOtherSearchTerms.GetSuggestions(request.SearchTerm).ToArray();
            }
            sw.Stop();
            result.ExecutionTime = sw.ElapsedMilliseconds.ToString();

            return Ok(result);
        }

        private NodeItem ConvertProductToNodeItem(Documents.Product product, IList<CategoryTreeView> categoriesAvailable)
        {
            return new NodeItem
            {
                Icon = "tag_green.png",
                Id = product.Id.ToString(),
                Name = product.Name,
                NodeType = "Product",
                Url = "catalog/editProduct.aspx?id=" + product.Id + "&parentcategoryId=" + product.CategoryIds.First(x => categoriesAvailable.Select(y => y.CategoryId).Contains(x))
            };
        }
    }
}
