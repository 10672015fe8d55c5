/*
 * Pipeline step that gives a new order line a product name from the catalog, unless a name is
 * already set. A variant gets its parent's name, a space, then its own name. GetProductName
 * prefers the localized display name in the order's culture, or the current culture when the order
 * has none, and falls back to the product's Name.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Pipelines.AddToBasket;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Pipelines.Transactions.Baskets.AddToBasket
{
    public class CopyProductNameFromCatalogTask : IPipelineTask<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>>
    {
        private readonly ILocalizationContext _localizationContext;
        public CopyProductNameFromCatalogTask(ILocalizationContext localizationContext)
        {
            _localizationContext = localizationContext;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<AddToBasketRequest, AddToBasketResponse> subject)
        {
            // If order line already is specified with a product name, then we do not add one
            if (!string.IsNullOrWhiteSpace(subject.Response.OrderLine.ProductName))
            {
                return PipelineExecutionResult.Success;
            }

            var productName = "";

            if (subject.Request.Product.IsVariant)
            {
                // For a variant, ParentProduct is read without a null check; for example, parent
                // Shirt and variant Red give Shirt Red.
                productName = GetProductName(subject.Request.Product.ParentProduct, subject.Request.PurchaseOrder) + " ";
            }

            productName += GetProductName(subject.Request.Product, subject.Request.PurchaseOrder);

            subject.Response.OrderLine.ProductName = productName;

            return PipelineExecutionResult.Success;
            
        }

        private string GetProductName(Product product, PurchaseOrder purchaseOrder)
        {
            var productName = "";

            if (product.HasDescription(purchaseOrder.CultureCode ?? _localizationContext.CurrentCultureCode))
            {
                productName = product.GetDescription(purchaseOrder.CultureCode ?? _localizationContext.CurrentCultureCode).DisplayName;
            }
			
            if (string.IsNullOrWhiteSpace(productName))
            {
                productName = product.Name;
            }

            // Returns an empty string rather than null when neither the description nor Name
            // provides text.
            return productName ?? "";
        }
    }
}
