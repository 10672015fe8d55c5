namespace ZenvaLix.EntitiesV2.Queries.Marketing
{
    /// <summary>
    /// Removes duplicate voucher codes together with their redemptions.
    /// </summary>
    public interface IDeleteAllVoucherCodeDuplicatesQuery
    {
        /// <summary>
        /// Returns a query which will delete all duplicates
        /// and all related redemptions.
        /// </summary>
        /// <returns></returns>
        ICannedQuery GetQuery();

    }
}
