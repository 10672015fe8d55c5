/*
 * Clamps a negative order subtotal to zero, which happens when order-level discounts exceed the
 * lines; a null subtotal stays null.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class EnsureOrderDiscountsDoesNotExceedOrderSubTotal : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            if (purchaseOrder.SubTotal != null && purchaseOrder.SubTotal < 0)
            {
                purchaseOrder.SubTotal = 0;
            }

            return PipelineExecutionResult.Success;
        }
    }
}
