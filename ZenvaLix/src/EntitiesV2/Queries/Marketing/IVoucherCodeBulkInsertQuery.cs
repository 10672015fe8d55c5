using System.Collections.Generic;

namespace ZenvaLix.EntitiesV2.Queries.Marketing
{
    /// <summary>
    /// Provides SQL with hygenic bulk insert of voucher codes.
    /// </summary>
    public interface IVoucherCodeBulkInsertQuery
    {
        /// <summary>
        /// Inserts all codes for the target in bulk, each with the same maxUses.
        /// </summary>
        ICannedQuery GetQuery(VoucherTarget target, int maxUses, IList<string> voucherCodes);
    }
}
