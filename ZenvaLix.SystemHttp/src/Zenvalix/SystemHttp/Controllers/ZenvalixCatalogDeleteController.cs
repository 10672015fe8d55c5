/*
 * Deletes product catalog groups, catalogs, categories and products by id. Each action resolves a
 * named delete pipeline and the security service from ObjectFactory, then loads the entity. It
 * answers 400 when the entity is missing and 403 when the security service refuses. Only then does
 * it run the pipeline on the loaded entity and return 200. Nothing is kept between requests, and
 * in each action the lookup, the check and the delete run in that order.
 */
using System.Linq;
using System.Net;
using System.Web.Http;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.SystemHttp.Attributes;

namespace ZenvaLix.SystemHttp.Controllers
{
    /// <summary>
    /// These deletes check permission on each entity instead of using a role on the class.
    /// </summary>
    [IsAuthenticated]
    [RoutePrefix("Zenvalixapi/ProductCatalog")]
    public class ZenvalixCatalogDeleteController : ApiController
    {
        [Route("CatalogGroup/{catalogGroupId}/delete")]
        public IHttpActionResult DeleteCatalogGroup(int catalogGroupId)
        {
            // The name picks one registration of IPipeline<ProductCatalogGroup>. It is resolved
            // before the lookup, so a missing registration fails even when the id is unknown.
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<ProductCatalogGroup>>("DeleteProductCatalogGroup");
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

            // A lookup that finds nothing returns 400, not 404, and this happens before the
            // permission check.
            var productCatalogGroup = ProductCatalogGroup.Get(catalogGroupId);
            if (productCatalogGroup == null)
            {
                return this.BadRequest(string.Format("Product Catalog Group with id {0} was not found.",
                    catalogGroupId));
            }

            // The group check takes no argument, so the right to delete groups is global.
            if (!securityService.CanDeleteProductCatalogGroup())
            {
                // Nothing has been changed at this point, because the pipeline runs only after
                // both the lookup and the permission check pass.
                return StatusCode(HttpStatusCode.Forbidden);
            }

            // The pipeline receives the loaded entity, not the id.
            pipeline.Execute(productCatalogGroup);
            return this.Ok();
        }

        [Route("Catalog/{catalogId}/delete")]
        public IHttpActionResult DeleteCatalog(int catalogId)
        {
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<ProductCatalog>>("DeleteProductCatalog");
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

            var productCatalog = ProductCatalog.Get(catalogId);
            if (productCatalog == null)
            {
                return this.BadRequest(string.Format("Product Catalog with id {0} was not found.", catalogId));
            }

            // Catalog rights are checked against the catalog's parent group.
            if (!securityService.CanDeleteProductCatalog(productCatalog.ProductCatalogGroup))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            pipeline.Execute(productCatalog);
            return this.Ok();
        }

        [Route("Category/{categoryId}/delete")]
        public IHttpActionResult DeleteCategory(int categoryId)
        {
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<Category>>("DeleteCategory");
            // Here the category is loaded before the security service is resolved, and the order
            // of these two calls does not change the outcome.
            var category = Category.Get(categoryId);
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

            if (category == null)
            {
                return this.BadRequest(string.Format("Category with id {0} was not found.", categoryId));
            }

            // Unlike the group and catalog actions, this check is given the category itself.
            if (!securityService.CanDeleteCategory(category))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            pipeline.Execute(category);
            return this.Ok();
        }

        [Route("Category/Product/{productId}/delete")]
        public IHttpActionResult DeleteProduct(int productId)
        {
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<Product>>("DeleteProduct");
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

            var product = Product.Get(productId);
            if (product == null)
            {
                return this.BadRequest(string.Format("Product with id {0} was not found.", productId));
            }

            // Check if the product catalog is at least partially ours.
            if (!product.GetCategories()
                .Any(category => securityService.CanDeleteProduct(category.ProductCatalog)))
            {
                // This is reached only when no category's catalog passes, so a product in no
                // category always gets 403, because Any over an empty list is false.
                return StatusCode(HttpStatusCode.Forbidden);
            }

            // One passing catalog is enough: with catalog X allowed and catalog Y refused, Any
            // stops at X and the whole product is deleted.
            pipeline.Execute(product);
            return this.Ok();
        }
    }
}
