using System;
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Checkout
{
    /// <summary>
    /// Used to set that a voucher was used in an order.
    /// 
    /// Increments the number of uses for each voucher code of the order that has uses left.
    /// </summary>
    public class SetVoucherUsesTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            // The order property holds a comma-separated list of codes; a missing property is
            // treated as empty, and codes are compared exactly.
            foreach (var voucher in VoucherCode.All().Where(x => (subject["voucherCodes"] ?? "").Split(',').Contains(x.Code)))
            {
                // A voucher already at MaxUses is left unchanged and checkout carries on.
                if (voucher.NumberUsed + 1 <= voucher.MaxUses)
                {
                    voucher.NumberUsed += 1;

                    voucher.Save();
                }
            }

            return PipelineExecutionResult.Success;
        }
    }
}
