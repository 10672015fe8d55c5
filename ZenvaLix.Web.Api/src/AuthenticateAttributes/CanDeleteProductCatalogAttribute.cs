/*
 * Guards catalog and category deletion: a DeleteCatalog request is checked against its catalog's
 * group, a DeleteCategory request against the category itself, and denials end with 403.
 */
using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface;
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Web.Api.Services.Delete.ProductCatalog;

namespace ZenvaLix.Web.Api.AuthenticateAttributes
{
    [AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = true)]
    public class CanDeleteProductCatalogAttribute : AuthenticateAttribute
    {
        public override void Execute(IHttpRequest req, IHttpResponse res, object requestDto)
        {
            var deleteCatalog = requestDto as DeleteCatalog;
            if (deleteCatalog != null)
            {
                var productCatalog = ProductCatalog.Get(deleteCatalog.CatalogId);
                // A missing catalog yields 400 and stops before any permission check.
                if (productCatalog == null)
                {
                    this.AbortRequest(res, 400, "ProductCatalog not found");
                    return;
                }
                // Permission is decided by the catalog's group rather than by the catalog.
                if (!ObjectFactory.Instance.Resolve<ISecurityService>().CanDeleteProductCatalog(productCatalog.ProductCatalogGroup))
                {
                    this.AbortRequest(res, 403, "Forbidden");
                }
            }            
            var deleteCategory = requestDto as DeleteCategory;
            // A category id that matches nothing leaves category null, so the request continues
            // with no check; other request types also fall through without aborting.
            var category = deleteCategory == null ? null : Category.Get(deleteCategory.CategoryId);
            if (category != null && !ObjectFactory.Instance.Resolve<ISecurityService>().CanDeleteCategory(category))
            {
                this.AbortRequest(res, 403, "Forbidden");
            }
        }
    }
}
