/*
 * Lets an add-to-basket request reuse a line already in the order instead of the line on the
 * response. When reuse is requested, it looks in the order for a non-generated line whose Sku and
 * VariantSku match the product. If one is found, it replaces the response line; otherwise the
 * response line stays as it was.
 */
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines.AddToBasket;

namespace ZenvaLix.Pipelines.Transactions.Baskets.AddToBasket
{
    public class OverrideOrderlineWithExistingTask : IPipelineTask<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<AddToBasketRequest, AddToBasketResponse> subject)
        {
            // This runs before the flag check, so a missing order fails even when reuse is off.
            Guard.Against.NullArgument(subject.Request.PurchaseOrder);

            // With this off, the step leaves the response line alone.
            if (!subject.Request.AddToExistingOrderLine)
                return PipelineExecutionResult.Success;

            OrderLine orderLine = GetNonGeneratedOrderLineForProduct(subject.Request.Product, subject.Request.PurchaseOrder);

            if (orderLine == null)
                return PipelineExecutionResult.Success;

            subject.Response.OrderLine = orderLine;

            return PipelineExecutionResult.Success;
        }

        private OrderLine GetNonGeneratedOrderLineForProduct(Product product, PurchaseOrder purchaseOrder)
        {
            // Generated lines are skipped. The first line with the same Sku and VariantSku is
            // reused.
            return purchaseOrder.OrderLines.FirstOrDefault(
                x => (!x.IsGenerated() && x.Sku == product.Sku && x.VariantSku == product.VariantSku));
        }
    }
}
