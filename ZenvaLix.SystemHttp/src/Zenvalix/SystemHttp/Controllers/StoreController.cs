/*
 * Serves the store endpoints of the authenticated API. One action lists the product catalog groups
 * that the security service returns, and the other pages through one store's catalogs. The
 * catalogs action looks up the store, runs the sort-order normalization queries on the first page
 * request, and executes the catalogs query inside a transaction scope. Only after that does it
 * filter rows by user access and add the total-count header.
 */
using System;
using System.Linq;
using System.Net;
using System.Web.Http;
using System.Web.Http.Results;
using ZenvaLix.Catalog.Models;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using ZenvaLix.EntitiesV2;
using System.Net.Http;
using System.Transactions;

namespace ZenvaLix.SystemHttp.Controllers
{
    [IsAuthenticated]
    [RoutePrefix("zenvalixapi/stores")]
    public class StoreController : ApiController
    {
        public ISecurityService SecurityService
        {
            get { return ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<ISecurityService>(); }
        }
        public IRepository<ProductCatalogGroup> ProductCatalogGroupRepository
        {
            get { return ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<IRepository<ProductCatalogGroup>>(); }
        }
        public IQuery<bool> NormalizeCatalogsSortOrderQuery
        {
            get { return ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<IQuery<bool>>("NormalizeCatalogSortOrderQuery"); }
        }
        public IQuery<bool> NormalizeCategorySortOrderQuery
        {
            get { return ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<IQuery<bool>>("NormalizeCategorySortOrderQuery"); }
        }
        public IUserService UserService { get { return ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<IUserService>(); } }

        public IQuery<CatalogsQueryArgs, CatalogsQueryResult> CatalogsQuery
        {
            get { return ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<IQuery<CatalogsQueryArgs, CatalogsQueryResult>>(); }
        }
        // GET to return a list of all stores
        [Route("")]
        [HttpGet]
        public IHttpActionResult GetStores()
        {
            // Only the name and GUID are exposed. The Select is lazy and is enumerated when the
            // JSON result is serialized.
            var stores = this.SecurityService.GetProductCatalogGroups().Select(x => new GetStoresResponse() { Name = x.Name, Guid = x.Guid });

            return Json(stores);
        }

        /// <summary>
        /// The limit is the page size, and an explicit null falls back to 30 through
        /// GetValueOrDefault. A null marker marks the first page request.
        /// </summary>
        [Route("{storeGuid:guid}/catalogs")]
        [HttpGet]
        public async Task<IHttpActionResult> GetCatalogs([FromUri]Guid storeGuid, [FromUri]int? limit = 30, [FromUri]Guid? marker = null)
        {
            CatalogsQueryResult result;
            // The store lookup, the normalization and the query share one transaction. The
            // not-found return leaves the scope without calling Complete, so the scope is disposed
            // uncommitted.
            using (var scope = new TransactionScope())
            {
                var productcatalogGroup = ProductCatalogGroupRepository.SingleOrDefault(x => x.Guid == storeGuid && !x.Deleted);

                if (productcatalogGroup == null)
                    return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, string.Format("Store with GUID {0} not found", storeGuid)));

                // Normalization runs only when no marker is given. Later pages read the sort
                // orders as they stand.
                if (marker == null)
                {
                    productcatalogGroup = NormalizeAllSortOrders(productcatalogGroup, ProductCatalogGroupRepository);
                }

                var userCulture = UserService.GetCurrentUserCulture().ToString();

                result = this.CatalogsQuery.Execute(new CatalogsQueryArgs { CultureCode = userCulture, ProductCatalogGroupId = productcatalogGroup.ProductCatalogGroupId, Limit = limit.GetValueOrDefault(30), Marker = marker});

                scope.Complete();
            }

            // Access filtering is applied to the page the query returned, so a page can hold fewer
            // items than Limit.
            var catalogs = result.Items.Where(x => this.SecurityService.UserCanAccess(x.Guid))
                                       .Select(item => new GetCatalogsResponse()
                                       {
                                           Guid = item.Guid,
                                           Name = item.DisplayName,
                                           SortOrder = item.SortOrder,
                                           HasChildren = item.HasChildren,
                                           NodeType = "productCatalog"
                                       });

            // The JSON result is executed here to obtain the HttpResponseMessage so a header can
            // be added. X-total-count comes from the query result, not from the filtered list.
            var response = await Json(catalogs).ExecuteAsync(new System.Threading.CancellationToken());
            response.Headers.Add("X-total-count", result.TotalCount.ToString());

            return new ResponseMessageResult(response);
        }

        protected virtual ProductCatalogGroup NormalizeAllSortOrders(ProductCatalogGroup store, IRepository<ProductCatalogGroup> storeRepository)
        {
            // The store is reloaded by Id only when catalog normalization returns true. The
            // category normalization's result is ignored, and the store is returned either way.
            if (NormalizeCatalogsSortOrderQuery.Execute())
                store = storeRepository.Get(store.Id);

            NormalizeCategorySortOrderQuery.Execute();

            return store;
        }

        /// <summary>
        /// HasChildren is true when at least one non-deleted category has no parent category.
        /// </summary>
        protected virtual GetStoreCatalogsResponse MapToGetStoreCatalogsResponse(ZenvaLix.EntitiesV2.ProductCatalog catalog)
        {
            return new GetStoreCatalogsResponse()
            {
                Guid = catalog.Guid,
                Name = catalog.Name,
                SortOrder = catalog.SortOrder,
                HasChildren = catalog.Categories.Any(x => !x.Deleted && x.ParentCategory == null),
                NodeType = "productCatalog"
            };
        }
    }
}
