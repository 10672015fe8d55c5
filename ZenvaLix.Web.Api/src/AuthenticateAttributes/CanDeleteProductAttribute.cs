/*
 * Guards product deletion: a DeleteProduct request goes through only when its product exists and
 * the security service allows deletion in the catalog of the product's first category; everything
 * else ends with 403.
 */
using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface;
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Web.Api.Services.Delete.ProductCatalog;

namespace ZenvaLix.Web.Api.AuthenticateAttributes
{
    [AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = true)]
    public class CanDeleteProductAttribute : AuthenticateAttribute
    {
        public override void Execute(IHttpRequest req, IHttpResponse res, object requestDto)
        {
            var deleteProduct = requestDto as DeleteProduct;
            if (deleteProduct != null)
            {
                Product product = Product.Get(deleteProduct.ProductId);
                if (product == null)
                {
                    this.AbortRequest(res, 400, "Product not found");
                    return;
                }

                // Only the first category is checked, so a product with no categories is always
                // denied.
                var category = product.GetCategories().FirstOrDefault();
                bool canDeleteProduct = category != null && ObjectFactory.Instance.Resolve<ISecurityService>().CanDeleteProduct(category.ProductCatalog);
                if (canDeleteProduct)
                {
                    return;
                }
            }
            // Reached for any request that is not a DeleteProduct and for denied permission.
            this.AbortRequest(res, 403, "Forbidden");
        }
    }
}
