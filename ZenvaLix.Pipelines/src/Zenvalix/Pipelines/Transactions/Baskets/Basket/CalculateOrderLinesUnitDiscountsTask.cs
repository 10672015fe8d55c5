  /*
   * Spreads each line-targeted discount across its lines as a per-unit UnitDiscount, adding up
   * when a line is in several discounts, then caps each at the line price and rounds it.
   */
  using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
  public class CalculateOrderLinesUnitDiscountsTask : IPipelineTask<PurchaseOrder>
  {
    private readonly IRoundingService _roundingService;

    public CalculateOrderLinesUnitDiscountsTask(IRoundingService roundingService)
    {
      _roundingService = roundingService;
    }

    public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
    {
      // Reset first so running the task again recomputes rather than adding onto old values.
      purchaseOrder.OrderLines.ForEach(x => x.UnitDiscount = 0);

      foreach (var discount in purchaseOrder.Discounts.Where(x => x.OrderLines.Count > 0))
      {
        decimal discountableTotal = discount.OrderLines.Sum(orderLine => (orderLine.Price * orderLine.Quantity));
        foreach (var orderLine in discount.OrderLines)
        {
          // The unit price is weighed against the lines' full total, so unit share times quantity
          // sums back to AmountOffTotal: with 30 off, A at 40 x2 and B at 20 x1 (total 100), A
          // gets 12 per unit (24) and B gets 6.
          var discountShareOfOrderLine = discountableTotal > decimal.Zero ? orderLine.Price / discountableTotal : decimal.Zero;
          orderLine.UnitDiscount = orderLine.UnitDiscount + (discount.AmountOffTotal * discountShareOfOrderLine);  
        }
      }

      foreach (var orderLine in purchaseOrder.OrderLines)
      {
        if (orderLine.UnitDiscount > orderLine.Price)
        {
          orderLine.UnitDiscount = orderLine.Price;
        }
        orderLine.UnitDiscount = _roundingService.Round(orderLine.UnitDiscount ?? 0);
      }

      return PipelineExecutionResult.Success;
    }
  }
}
