/*
 * Raises the use count of each voucher code whose code appears in the order's comma-separated
 * voucherCodes property, saving each voucher that changes.
 */
using System;
using System.Linq;
using ZenvaLix.Pipelines;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Checkout
{
    public class SetVoucherUsesTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            var voucherCodes = VoucherCode.All().Where(x => (subject["voucherCodes"] ?? "").Split(',') .Contains(x.Code));

            foreach(var code in voucherCodes)
            {
                // A voucher that has already reached MaxUses, for example 5 of 5, is skipped
                // without any error.
                if ((code.NumberUsed + 1) <= code.MaxUses)
                {
                    code.NumberUsed += 1;

                    code.Save();
                }
            }

            return PipelineExecutionResult.Success;
        }
    }
}
