/*
 * Handles a catalog search posted to this controller. It narrows catalogs to non-deleted ones that
 * pass the security filter, loads the categories in those catalogs, and keeps only product
 * documents that belong to at least one of those categories. Each kept product becomes a tree node
 * whose edit link names one of its visible categories. The time for all of this is measured and
 * returned with the results.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Web.Http;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.Infrastructure;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Web.Models;
using Product = ZenvaLix.EntitiesV2.Product;

namespace ZenvaLix.SystemHttp.Controllers
{
    [RoutePrefix("Zenvalixapi/Widgets")]
    [IsAuthenticated]
    public class ZenvalixWidgetCatalogController: ApiController
    {
        [Route("Catalog/Search")]
        public IHttpActionResult Post(CatalogSearchRequest request)
        {
            // Started before the services are resolved, so ExecutionTime covers the whole request,
            // including both queries.
            var stopWatch = Stopwatch.StartNew();

            ISecurityService securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            IRepository<CategoryTreeView> catalogRepository = ObjectFactory.Instance.Resolve<IRepository<CategoryTreeView>>();

            // Only non-deleted catalogs passing the ProductCatalogRole filter add categories to
            // the visibility set.
            IList<ProductCatalog> productCatalog = securityService.Filter<ProductCatalogRole, ProductCatalog>(ProductCatalog.All().Where(x => !x.Deleted).ToList());

            // This list is used twice: to filter the products and, in ConvertProductToNodeItem, to
            // choose each product's parent category for its URL.
            IList<CategoryTreeView> categoriesForCatalogs = catalogRepository.Select(new CategoryIdsInProductCatalogsQuery(productCatalog)).ToList();

            ZenvaLix.Documents.Product[] documents = new ZenvaLix.Documents.Product[]{};
            
            // A product is kept when any of its CategoryIds matches a visible category; for
            // example, CategoryIds {4, 9} with visible categories {9} is kept.
            SearchResult result = new SearchResult()
            {
                Result = documents.Where(product => product.CategoryIds.Any(x => categoriesForCatalogs.Any(y => y.CategoryId == x))).Select(x => this.ConvertProductToNodeItem(x, categoriesForCatalogs)).ToList(),
                Suggestions = new string[]{}
            };

            // With no documents a single empty suggestion is returned in place of the empty array.
            if (!documents.Any())
            {
                result.Suggestions = new string[] {""};
            }

            stopWatch.Stop();
            // Reported as a string of whole milliseconds, so 12 ms gives "12".
            result.ExecutionTime = stopWatch.ElapsedMilliseconds.ToString();

            return Ok(result);
        }
        
        /// <summary>
        /// First cannot fail here because Post only converts products with at least one visible
        /// category. It follows the product's own order, so CategoryIds {4, 9, 7} with visible
        /// categories {7, 9} gives parentcategoryId=9.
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
