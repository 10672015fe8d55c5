using System.Configuration;
using ZenvaLix.Pipelines.AddToBasket;

namespace ZenvaLix.Pipelines.Transactions.Baskets.AddToBasket
{
    /// <summary>
    /// A pipeline task to validate that a product catalog group is assigned to the order.
    /// </summary>
    public class ValidateOrderAssignedToProductCatalogGroupTask : IPipelineTask<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<AddToBasketRequest, AddToBasketResponse> subject)
        {
            // The catalog group must be set when the order is created; this throws a configuration
            // error instead of continuing without one.
            if (subject.Request.PurchaseOrder.ProductCatalogGroup == null)
            {
                throw new ConfigurationErrorsException("No product catalog group assigned to order. Please make sure that you assign catalog group manually or that catalog context has the current catalog group set when the order is created.");
            }

            return PipelineExecutionResult.Success;
        }
    }
}
