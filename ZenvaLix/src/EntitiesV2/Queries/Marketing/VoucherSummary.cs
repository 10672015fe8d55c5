/*
 * Holds a list of unused voucher codes together with the total count and the unused count.
 */
namespace ZenvaLix.EntitiesV2.Queries.Marketing
{
    using System.Collections.Generic;

    public class VoucherSummary
    {
        public IList<VoucherCode> UnusedSampleCodes { get; set; }
        public long TotalCodes { get; set; }
        public long TotalUnusedCodes { get; set; }
    }
}
