/*
 * Exposes two authenticated search endpoints that return matching catalog items as NodeItem lists,
 * with elapsed milliseconds in ExecutionTime. The ProductSearch/Search action limits catalogs to
 * non-deleted ones the user's ProductCatalogRole allows and queries their category ids, then
 * returns an empty result list. The ByName action splits the requested types, filters the search
 * records by type and access when types are given, and maps each remaining record to a NodeItem.
 * Filtering dispatches each type to a product or category check. Each check loads entities by the
 * records' ids and keeps records whose id matches an accessible entity's Guid.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Web.Http;
using ZenvaLix.Documents;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.Infrastructure;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Web.Models;
using Category = ZenvaLix.EntitiesV2.Category;
using Product = ZenvaLix.EntitiesV2.Product;
using ProductCatalog = ZenvaLix.EntitiesV2.ProductCatalog;

namespace ZenvaLix.SystemHttp.Controllers
{
    /// <summary>
    /// Routes join this prefix with each action's Route value.
    /// </summary>
    [RoutePrefix("Zenvalixapi/ProductCatalogSearch")]
    [IsAuthenticated]
    public class ZenvalixCatalogSearchController: ApiController
    {
        [Route("ProductSearch/Search")]
        public IHttpActionResult FullTextSearchForProductsWithSuggestions(CatalogSearchRequest request)
        {
            // Timing starts before any service is resolved, so ExecutionTime includes catalog
            // filtering and the category query.
            var stopWatch = Stopwatch.StartNew();

            ISecurityService securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            IRepository<CategoryTreeView> catalogRepository = ObjectFactory.Instance.Resolve<IRepository<CategoryTreeView>>();
            // Deleted catalogs are removed before the role filter, so the category query only sees
            // live catalogs the user may use.
            var productCatalogs = securityService.Filter<ProductCatalogRole, ProductCatalog>(ProductCatalog.All().Where(x => !x.Deleted).ToList());

            var categoriesAvailable = catalogRepository.Select(new CategoryIdsInProductCatalogsQuery(productCatalogs)).ToList();
            // The response carries an empty result list and a single empty suggestion string.
            SearchResult result = new SearchResult()
            {
                Result = new List<NodeItem>(),
                Suggestions = new string[] {""}
            };

            stopWatch.Stop();
            // Elapsed time is sent as text, for example 12 ms becomes "12".
            result.ExecutionTime = stopWatch.ElapsedMilliseconds.ToString();

            return Ok(result);
        }

        [Route("ByName")]
        public IHttpActionResult FullTextSearchForProductsAndVariants(CatalogSearchRequest request)
        {
            // An empty list means no type filtering is applied further down.
            IList<string> selectableTypes = new List<string>();
            if (!string.IsNullOrEmpty(request.SelectableTypes))
            {
                // Entries are not trimmed, so a space after a comma stays part of the type name
                // and will not match any known type.
                selectableTypes = request.SelectableTypes.Split(',');
            }

            var stopWatch = Stopwatch.StartNew();

            IList<SearchRecord> queryResult;
            try
            {
                queryResult = new List<SearchRecord>();
            }
            catch (Exception)
            {
                // Failure is reported as a normal OK response with Error set and an empty result,
                // not as an HTTP error status.
                return Ok(new SearchResult() {Description = "Please run the ScratchIndexer for search to work" , Error = true, Result = new List<NodeItem>() });
            }
            
            // Without types, records pass through unfiltered; with types, only records of a listed
            // type that pass the access checks remain.
            if (selectableTypes.Any())
            {
                queryResult = this.FilterQueryResultBySecurity(queryResult, selectableTypes);
            }

            SearchResult result = new SearchResult()
            {
                Result = queryResult.Select(ConvertToNodeItem).ToList()
            };
            
            stopWatch.Stop();
            result.ExecutionTime = stopWatch.ElapsedMilliseconds.ToString();

            return Ok(result);
        }

        private IList<SearchRecord> FilterQueryResultBySecurity(IList<SearchRecord> queryResult, IList<string> selectableTypes)
        {
            ISecurityService securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            var recordsToReturn = new List<SearchRecord>();

            // Both sides are lowercased, so type matching ignores case. A record matching two
            // listed types, or a type listed twice, is checked and can be added once per match.
            foreach (string selectableType in selectableTypes.Select(x => x.ToLowerInvariant()))
            {
                var subResults = queryResult.Where(x => x.ItemTypes.Any(y => y.ToLowerInvariant() == selectableType)).ToList();
                if (!subResults.Any()) continue;
                
                // Types that are neither product kinds nor productcategory contribute no records.
                if (this.IsProductType(selectableType))
                {
                    this.FilterProductsBySecurity(subResults, securityService, recordsToReturn);
                }
                else if (this.IsCategoryType(selectableType))
                {
                    this.FilterCategoriesBySecurity(subResults, securityService, recordsToReturn);
                }
            }

            return recordsToReturn;
        }

        private void FilterCategoriesBySecurity(List<SearchRecord> subResults, ISecurityService securityService, IList<SearchRecord> recordsToReturn)
        {
            IRepository<Category> repository = ObjectFactory.Instance.Resolve<IRepository<Category>>();

            // A record survives only if a loaded category with the same Guid belongs to a
            // ProductCatalog the user can access.
            IEnumerable<Category> categories = repository.Select(new CategoriesByGuidsQuery(subResults.Select(x => x.Id).ToList()));
            var filteredCategories = categories.Where(x => securityService.UserCanAccess<ProductCatalog>(x.ProductCatalog)).ToList();
            
            foreach (SearchRecord searchRecord in subResults.Where(x => filteredCategories.Any(y => y.Guid == x.Id)))
            {
                recordsToReturn.Add(searchRecord);
            }
        }

        private void FilterProductsBySecurity(List<SearchRecord> subResults, ISecurityService securityService, IList<SearchRecord> recordsToReturn)
        {
            IRepository<Product> productRepository = ObjectFactory.Instance.Resolve<IRepository<Product>>();

            IEnumerable<Product> products = productRepository.Select(new ProductsByGuidsQuery(subResults.Select(x => x.Id).ToList()));
            // This Where is deferred, so CanAccessProduct runs again each time Any below tests a
            // search record.
            IEnumerable<Product> filteredProducts = products.Where(x => securityService.CanAccessProduct(x));

            foreach (SearchRecord searchRecord in subResults.Where(x => filteredProducts.Any(y => y.Guid == x.Id)))
            {
                recordsToReturn.Add(searchRecord);
            }
        }

        private bool IsProductType(string selectedableType)
        {
            // Compares exact lowercase names because the caller already lowercased the type.
            return selectedableType == "product" || selectedableType == "productvariant" ||
                   selectedableType == "sellableproduct";
        }

        private bool IsCategoryType(string selectableType)
        {
            return selectableType == "productcategory";
        }

        private NodeItem ConvertToNodeItem(SearchRecord searchRecord)
        {
            // Id comes from ItemId, while filtering uses the record's Id Guid. NodeType joins all
            // item types, for example Product and SellableProduct become
            // "Product,SellableProduct".
            return new NodeItem()
            {
                Icon = searchRecord.Icon,
                Id = searchRecord.ItemId.ToString(),
                Name = searchRecord.Name,
                NodeType = string.Join(",", searchRecord.ItemTypes),
                Url = ""
            };
        }

        /// <summary>
        /// parentcategoryId is the first of the product's CategoryIds found among
        /// categoriesAvailable. First throws InvalidOperationException when none of them match.
        /// </summary>
        private NodeItem ConvertProductToNodeItem(ZenvaLix.Documents.Product product, IList<CategoryTreeView> categoriesAvailable)
        {
            return new NodeItem()
            {
                Icon = "tag_green.png",
                Id = product.Id.ToString(),
                Name = product.Name,
                NodeType = "Product",
                Url =
                    "catalog/editProduct.aspx?id=" + product.Id + "&parentcategoryId=" + product.CategoryIds.First(x => categoriesAvailable.Select(y => y.CategoryId).Contains(x))
            };
        }
    }
}
