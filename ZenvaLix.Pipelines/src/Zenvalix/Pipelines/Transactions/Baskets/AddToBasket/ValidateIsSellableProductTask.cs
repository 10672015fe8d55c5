using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.AddToBasket;
using ZenvaLix.Pipelines.Resources;

namespace ZenvaLix.Pipelines.Transactions.Baskets.AddToBasket
{
    /// <summary>
    /// A pipeline task that ensures that the product is a sellable product before insertion in the basket.
    /// 
    /// A sellable product can either be a product that is not a product family(product definition gui different from product family definition) and not a variant, 
    /// or a variant product of a product family.
    /// 
    /// variant.ParentProduct.ProductDefinition.IsProductFamily() == true
    /// 
    /// variant.IsVariant == true
    /// </summary>
    public class ValidateIsSellableProductTask : IPipelineTask<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<AddToBasketRequest, AddToBasketResponse> subject)
        {
            if (!IsSellableProduct(subject.Request.Product))
            {
                throw new ArgumentException(string.Format(ErrorMessages.CannotAddProductFamilyToBasket, subject.Request.Product.Sku));
            }

            return PipelineExecutionResult.Success;
        }

        /// <summary>
        /// Sellable means either a plain product (no family definition, not a variant) or a variant
        /// whose definition is a family; a family parent itself, or a variant outside a family, is
        /// rejected.
        /// </summary>
        protected virtual bool IsSellableProduct(Product product)
        {
            // IsProductFamily is called twice, so it should not have side effects.
            return (product.ProductDefinition.IsProductFamily() == false && product.IsVariant == false) || (product.ProductDefinition.IsProductFamily() && product.IsVariant);
        }
    }
}
