/*
 * Exposes delete endpoints for catalog groups, catalogs, categories and products. Each action
 * resolves a named delete pipeline and the security service from ObjectFactory and loads the
 * entity by id. It returns 400 Bad Request when the entity is absent and 403 Forbidden when the
 * permission check fails. Only then does it run the pipeline and return 200 OK. The existence
 * check runs before the permission check, so an unknown id yields 400 whatever the caller's
 * rights.
 */
namespace ZenvaLix.SystemHttp.Controllers
{
    using global::System.Linq;
    using global::System.Net;
    using global::System.Web.Http;
    using global::ZenvaLix;
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.Infrastructure;
    using global::ZenvaLix.Pipelines;
    using global::ZenvaLix.Security;
    using global::ZenvaLix.SystemHttp.Attributes;
    using SecurityExtensions = global::ZenvaLix.Security.Default.SecurityExtensions;

    [IsAuthenticated]
    [RoutePrefix("zenvalixapi/ProductCatalog")]
    public class ZenvalixCatalogDeleteController : ApiController
    {
        [System.Web.Http.Route("CatalogGroup/{catalogGroupId}/delete")]
        public IHttpActionResult DeleteCatalogGroup(int catalogGroupId)
        {
            var deleleCatalogGroupPipeline = ObjectFactory.Instance.Resolve<IPipeline<ProductCatalogGroup>>("DeleteProductCatalogGroup");
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

            var productCatalogGroup = ProductCatalogGroup.Get(catalogGroupId);
            if (productCatalogGroup == null)
                return this.BadRequest(string.Format("Product Catalog Group with id {0} was not found.", catalogGroupId));
            // Unlike the other actions, this check receives only the security service, not the
            // group being deleted, so it does not depend on which group is targeted.
            if (!SecurityExtensions.CanDeleteProductCatalogGroup(securityService))
                return this.StatusCode(HttpStatusCode.Forbidden);

            deleleCatalogGroupPipeline.Execute(productCatalogGroup);
            return this.Ok();
        }

        [System.Web.Http.Route("Catalog/{catalogId}/delete")]
        public IHttpActionResult DeleteCatalog(int catalogId)
        {
            var deleteCatalogPipeline = ObjectFactory.Instance.Resolve<IPipeline<ProductCatalog>>("DeleteProductCatalog");
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

            var productCatalog = ProductCatalog.Get(catalogId);
            if (productCatalog == null)
                return this.BadRequest(string.Format("Product Catalog with id {0} was not found.", catalogId));
            // Permission to delete a catalog is judged against the group that owns it, not against
            // the catalog itself.
            if (!SecurityExtensions.CanDeleteProductCatalog(securityService, productCatalog.ProductCatalogGroup))
                return this.StatusCode(HttpStatusCode.Forbidden);

            deleteCatalogPipeline.Execute(productCatalog);
            return this.Ok();
        }

        [System.Web.Http.Route("Category/{categoryId}/delete")]
        public IHttpActionResult DeleteCategory(int categoryId)
        {
            var deleteCategoryPipeline = ObjectFactory.Instance.Resolve<IPipeline<Category>>("DeleteCategory");
            var category = Category.Get(categoryId);
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

            if (category == null)
                return this.BadRequest(string.Format("Category with id {0} was not found.", categoryId));
            // Here the permission check is given the category itself.
            if (!SecurityExtensions.CanDeleteCategory(securityService, category))
                return this.StatusCode(HttpStatusCode.Forbidden);

            deleteCategoryPipeline.Execute(category);
            return this.Ok();
        }

        [System.Web.Http.Route("Category/Product/{productId}/delete")]
        public IHttpActionResult DeleteProduct(int productId)
        {
            var deleteProductPipeline = ObjectFactory.Instance.Resolve<IPipeline<Product>>("DeleteProduct");
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            var product = Product.Get(productId);

            if (product == null)
                return this.BadRequest(string.Format("Product with id {0} was not found.", productId));

            var categories = product.GetCategories();

            // Deletion is allowed if the caller may delete products in at least one catalog among
            // the product's categories. A product with no categories makes Any return false and
            // gets 403.
            if (!categories.Any(category => SecurityExtensions.CanDeleteProduct(securityService, category.ProductCatalog)))
                return this.StatusCode(HttpStatusCode.Forbidden);

            // Runs only after both checks pass, and nothing here catches what the pipeline throws.
            deleteProductPipeline.Execute(product);
            return this.Ok();
        }
    }
}
