/*
 * Serves two authenticated search endpoints that run a full-text name search and cut the hits down
 * to what the current user may see. The suggestions endpoint keeps products that sit in categories
 * returned for the catalogs the security service lets through. It builds edit links for those
 * products and adds other search terms. The by-name endpoint can narrow hits to the requested item
 * types. It then checks product and category hits against their repositories and the security
 * service before turning them into nodes. Both endpoints resolve their services from ObjectFactory
 * on every call and report the elapsed milliseconds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Web.Http;
using ZenvaLix.Documents;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.Infrastructure;
using ZenvaLix.Search;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.Web.Models;
using Category = ZenvaLix.EntitiesV2.Category;
using Product = ZenvaLix.EntitiesV2.Product;
using ProductCatalog = ZenvaLix.EntitiesV2.ProductCatalog;

namespace ZenvaLix.SystemHttp.Controllers
{
    
    [IsAuthenticated]
    [RoutePrefix("zenvalixapi/ProductCatalogSearch")]
    public class ZenvalixCatalogSearchController : ApiController
    {
        [Route("ProductSearch/Search")]
        public IHttpActionResult FullTextSearchForProductsWithSuggestions(CatalogSearchRequest request)
        {
            var timer = Stopwatch.StartNew();

            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            var categoriesRepository = ObjectFactory.Instance.Resolve<IRepository<CategoryTreeView>>();

            var fullTextProductSearch = ObjectFactory.Instance.Resolve<IFullTextSearchProductsByName>();
            var otherSearchTerms = ObjectFactory.Instance.Resolve<ISuggestOtherSearchTerms>();

            // Catalogs are filtered in memory: every non-deleted catalog is loaded first and then
            // passed through the security filter for ProductCatalogRole.
            var productCatalogs = securityService.Filter<ProductCatalogRole, ProductCatalog>(ProductCatalog.All().Where(x => !x.Deleted).ToList());
            var categoriesForCatalogs = categoriesRepository.Select(new CategoryIdsInProductCatalogsQuery(productCatalogs)).ToList();

            var queryResult = fullTextProductSearch.SearchByName(request.SearchTerm).ToList();

            // A product is kept only if at least one of its category ids is in the permitted list.
            // ConvertProductToNodeItem relies on this, because its First call needs such a
            // category. Suggestions come from the raw term and do not depend on this filter.
            var result = new SearchResult
                {
                    Result = queryResult.Where(product => product.CategoryIds.Any(x => categoriesForCatalogs.Any(y => y.CategoryId == x)))
                                        .Select(x => ConvertProductToNodeItem(x,categoriesForCatalogs)).ToList(),
                    Suggestions = otherSearchTerms.GetSuggestions(request.SearchTerm).ToArray()
                };

            timer.Stop();

            result.ExecutionTime = timer.ElapsedMilliseconds.ToString();

            return Ok(result);
        }

        [Route("ByName")]
        public IHttpActionResult FullTextSearchForProductsAndVariants(CatalogSearchRequest request)
        {
            // SelectableTypes is a comma-separated list and its entries are not trimmed. For
            // example, "product, productcategory" gives " productcategory", which IsCategoryType
            // does not recognise.
            IList<string> selectableTypes = new List<string>();
            if (!string.IsNullOrEmpty(request.SelectableTypes))
            {
                selectableTypes = request.SelectableTypes.Split(',');
            }

            var timer = Stopwatch.StartNew();
            var fullTextSearch = ObjectFactory.Instance.Resolve<IFullTextSearchByName>();

            IList<SearchRecord> queryResult;

            // Any exception from the search becomes a normal Ok response with Error set and an
            // empty Result list.
            try
            {
                queryResult = fullTextSearch.SearchByName(request.SearchTerm).ToList();
            }
            catch (Exception)
            {
                return Ok(new SearchResult()
                {
                    Error = true, 
                    Description = "Please run the scratchindexer for search to work",
                    Result = new List<NodeItem>()
                });
            }

            // When types are given, only hits of those types can survive. When none are given,
            // hits that are neither products nor categories pass through.
            if (selectableTypes.Any())
            {
                queryResult = FilterQueryResultBySecurity(queryResult, selectableTypes);
            }
            else
            {
                queryResult = FilterAllRecordsBySecurity(queryResult);
            }
            var result = new SearchResult
                             {
                                 Result = queryResult.Select(ConvertToNodeItem).ToList()
                             };

            timer.Stop();

            result.ExecutionTime = timer.ElapsedMilliseconds.ToString();

            return Ok(result);
        }

        /// <summary>
        /// Records are collected per requested type, in request order. A requested type that is
        /// neither a product kind nor a category kind adds nothing.
        /// </summary>
        private IList<SearchRecord> FilterQueryResultBySecurity(IList<SearchRecord> queryResult, IList<string> selectableTypes)
        {
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            IList<SearchRecord> recordsToReturn = new List<SearchRecord>();

            foreach (var selectableType in selectableTypes.Select(x => x.ToLowerInvariant()))
            {
                // The match ignores case because both sides are lowered invariantly.
                var subResults = queryResult.Where(x => x.ItemTypes.Any(y => y.ToLowerInvariant() == selectableType)).ToList();
                if (subResults.Any())
                {
                    if (IsProductType(selectableType))
                    {
                        FilterProductsBySecurity(subResults, securityService, recordsToReturn);
                    }
                    else if (IsCategoryType(selectableType))
                    {
                        FilterCategoriesBySecurity(subResults, securityService, recordsToReturn);
                    }
                }
            }
            return recordsToReturn;
        }

        private IList<SearchRecord> FilterAllRecordsBySecurity(IList<SearchRecord> queryResult)
        {
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            // A record that carries both a product type and a category type is checked only as a
            // product, because categoryRecords excludes anything already in productRecords.
            var productRecords = queryResult.Where(x => x.ItemTypes.Any(y => IsProductType(y.ToLowerInvariant()))).ToList();
            var categoryRecords = queryResult.Where(x => !productRecords.Contains(x) && x.ItemTypes.Any(y => IsCategoryType(y.ToLowerInvariant()))).ToList();
            IList<SearchRecord> permittedRecords = new List<SearchRecord>();

            if (productRecords.Any())
            {
                FilterProductsBySecurity(productRecords, securityService, permittedRecords);
            }
            if (categoryRecords.Any())
            {
                FilterCategoriesBySecurity(categoryRecords, securityService, permittedRecords);
            }

            // The search's original order is kept. Checked records survive only if permitted, and
            // records of any other type are returned without a security lookup.
            return queryResult.Where(x => permittedRecords.Contains(x) || (!productRecords.Contains(x) && !categoryRecords.Contains(x))).ToList();
        }

        /// <summary>
        /// Looks categories up by the records' Id and keeps those whose ProductCatalog the user can
        /// access. It then appends the matching records to the caller's list, so a record whose
        /// category is not found adds nothing.
        /// </summary>
        private void FilterCategoriesBySecurity(List<SearchRecord> subResults, ISecurityService securityService, IList<SearchRecord> recordsToReturn)
        {
            var repository = ObjectFactory.Instance.Resolve<IRepository<Category>>();
            var found = repository.Select(new CategoriesByGuidsQuery(subResults.Select(x => x.Id).ToList()));
            var filteredCategories = found.Where(x => securityService.UserCanAccess(x.ProductCatalog)).ToList();
            foreach (SearchRecord categoryRecord in subResults.Where(x => filteredCategories.Any(y => y.Guid == x.Id)))
            {
                recordsToReturn.Add(categoryRecord);
            }
        }

        private void FilterProductsBySecurity(List<SearchRecord> subResults, ISecurityService securityService,
            IList<SearchRecord> recordsToReturn)
        {
            var repository = ObjectFactory.Instance.Resolve<IRepository<Product>>();
            var found = repository.Select(new ProductsByGuidsQuery(subResults.Select(x => x.Id).ToList()));
            // filteredProducts is not materialised, so each Any call below evaluates this Where,
            // and CanAccessProduct, over found again.
            var filteredProducts = found.Where(x => securityService.CanAccessProduct(x));
            foreach (var productRecord in subResults.Where(x => filteredProducts.Any(y => y.Guid == x.Id)))
            {
                recordsToReturn.Add(productRecord);
            }
        }

        /// <summary>
        /// Expects a lowercased value; every caller lowers the type before calling.
        /// </summary>
        private bool IsProductType(string selectedableType)
        {
            return selectedableType == "product" || selectedableType == "productvariant" || selectedableType == "sellableproduct";
        }

        private bool IsCategoryType(string selectableType)
        {
            return selectableType == "productcategory";
        }

        /// <summary>
        /// Id comes from ItemId, not from the Id used for the security lookups. NodeType joins all
        /// item types, so ["Product","SellableProduct"] becomes "Product,SellableProduct".
        /// </summary>
        private NodeItem ConvertToNodeItem(SearchRecord searchRecord)
        {
            var node = new NodeItem
                             {
                                 Icon = searchRecord.Icon,
                                 Id = searchRecord.ItemId.ToString(),
                                 Name = searchRecord.Name,
                                 NodeType = string.Join(",", searchRecord.ItemTypes),
                                 Url = ""
                             };
            return node;
        }

        private NodeItem ConvertProductToNodeItem(ZenvaLix.Documents.Product product, IList<CategoryTreeView> categoriesAvailable)
        {
            var node = new NodeItem();
            node.Icon = "tag_green.png";
            node.Id = product.Id.ToString();
            node.Name = product.Name;
            node.NodeType = "Product";
            // The parent category is the first of the product's category ids that is in the
            // permitted list. For example, ids [7, 3] with only 3 permitted give
            // parentcategoryId=3.
            node.Url = "catalog/editProduct.aspx?id=" + product.Id + "&parentcategoryId=" + product.CategoryIds.First(x => categoriesAvailable.Select(y=> y.CategoryId).Contains(x));
            return node;
        }
    }
}
