/*
 * Empties the order's discounts one RemoveDiscount call at a time.
 */
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
  public class RemoveAllDiscountsFromOrderTask : IPipelineTask<PurchaseOrder>
	{
    public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
    {
      // Taking First on each pass avoids enumerating Discounts while it shrinks; the loop ends
      // only if RemoveDiscount actually removes the item.
      while (purchaseOrder.Discounts.Count > 0)
      {
        var discount = purchaseOrder.Discounts.First();
        purchaseOrder.RemoveDiscount(discount);
      }

      return PipelineExecutionResult.Success;
    }
	}
}
