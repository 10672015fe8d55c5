/*
 * Lists the stores the current user can see and pages through one store's product catalogs.
 * GetCatalogs looks up the store and normalizes catalog and category sort orders when the first
 * page is asked for. It then runs the catalogs query, all inside one transaction scope. Rows are
 * filtered by user access, and the query's total count is returned in a header. The dependency
 * properties resolve from ObjectFactory on every read rather than holding an instance.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Transactions;
using System.Web.Http;
using System.Web.Http.Results;
using ZenvaLix.Api;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Models;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("Zenvalixapi/v2/stores")]
    public class StoreController : ApiController
    {
        public ISecurityService SecurityService
        {
            get { return ObjectFactory.Instance.Resolve<ISecurityService>(); }
        }

        public IRepository<ProductCatalogGroup> ProductCatalogGroupRepository
        {
            get { return ObjectFactory.Instance.Resolve<IRepository<ProductCatalogGroup>>(); }
        }

        public IQuery<bool> NormalizeCatalogsSortOrderQuery
        {
            get { return ObjectFactory.Instance.Resolve<IQuery<bool>>("NormalizeCatalogSortOrderQuery"); }
        }

        public IQuery<bool> NormalizeCategorySortOrderQuery
        {
            get { return ObjectFactory.Instance.Resolve<IQuery<bool>>("NormalizeCategorySortOrderQuery"); }
        }

        public IUserService UserService
        {
            get { return ObjectFactory.Instance.Resolve<IUserService>(); }
        }

        public IQuery<CatalogsQueryArgs, CatalogsQueryResult> CatalogsQuery
        {
            get { return ObjectFactory.Instance.Resolve<IQuery<CatalogsQueryArgs, CatalogsQueryResult>>(); }
        }

        [Route]
        [HttpGet]
        public IHttpActionResult GetStores()
        {
            return Json(SecurityService.GetProductCatalogGroups().Select(x => new GetStoresResponse
            {
                Name = x.Name,
                Guid = x.Guid
            }));
        }

        /// <summary>
        /// limit defaults to 30 and startAt to 0, both in the signature and when the query
        /// arguments are built. A request without startAt also triggers sort-order normalization.
        /// </summary>
        [Route("{storeGuid:guid}/catalogs")]
        [HttpGet]
        public async Task<IHttpActionResult> GetCatalogs([FromUri]Guid storeGuid,
            [FromUri]int? limit = 30,
            [FromUri]int? startAt = null)
        {
            var currentUserCulture = UserService.GetCurrentUserCulture().ToString();


            CatalogsQueryResult queryResult;
            using (var transactionScope = new TransactionScope())
            {
                var store = ProductCatalogGroupRepository.SingleOrDefault(x => x.Guid == storeGuid && !x.Deleted);
                // Returning here leaves the scope without Complete, so the transaction is not
                // committed.
                if (store == null)
                    return
                        ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound,
                            $"Store with GUID {storeGuid} not found"));

                if (!startAt.HasValue)
                    store = NormalizeAllSortOrders(store, ProductCatalogGroupRepository);

                queryResult = CatalogsQuery.Execute(new CatalogsQueryArgs
                {
                    CultureCode = currentUserCulture,
                    ProductCatalogGroupId = store.ProductCatalogGroupId,
                    Limit = limit.GetValueOrDefault(30),
                    StartIndex = startAt.GetValueOrDefault()
                });

                transactionScope.Complete();
            }

            // The access filter and projection are lazy, so they run when the response is
            // serialized below, after the transaction scope has closed. The header count is the
            // query's TotalCount, taken before this filter.
            var response = queryResult.Items.Where(x => SecurityService.UserCanAccess(x.Guid)).Select(item => new GetCatalogsResponse
            {
                Guid = item.Guid,
                Name = item.DisplayName,
                SortOrder = item.SortOrder,
                HasChildren = item.HasChildren,
                NodeType = "productCatalog"
            });
            // The JSON result is executed into an HttpResponseMessage so the X-total-count header
            // can be added before it is returned.
            var responseMessageResult = await Json(response).ExecuteAsync(new System.Threading.CancellationToken());
            responseMessageResult.Headers.Add("X-total-count", queryResult.TotalCount.ToString());
            return new ResponseMessageResult(responseMessageResult);
        }

        /// <summary>
        /// Reloads the store by Id only when catalog normalization returns true, so the caller
        /// works with the updated entity. Category normalization always runs, and its result is not
        /// checked.
        /// </summary>
        protected virtual ProductCatalogGroup NormalizeAllSortOrders(ProductCatalogGroup store,
            IRepository<ProductCatalogGroup> storeRepository)
        {
            if (NormalizeCatalogsSortOrderQuery.Execute())
            {
                store = storeRepository.Get(store.Id);
            }
            NormalizeCategorySortOrderQuery.Execute();

            return store;
        }

        /// <summary>
        /// HasChildren is true when the catalog has at least one category that is not deleted and
        /// has no parent category.
        /// </summary>
        protected virtual GetStoreCatalogsResponse MapToGetStoreCatalogsResponse(ProductCatalog catalog)
        {
            return new GetStoreCatalogsResponse
            {
                Guid = catalog.Guid,
                Name = catalog.Name,
                SortOrder = catalog.SortOrder,
                HasChildren = catalog.Categories.Any(x => !x.Deleted && x.ParentCategory == null) ? true : false,
                NodeType = "productCatalog"
            };
        }
    }
}
