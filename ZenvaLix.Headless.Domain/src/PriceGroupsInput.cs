/*
 * Paging request for price groups, carrying both a Guid StoreId and an int LegacyStoreId.
 */
using System;

namespace ZenvaLix.Headless.Domain
{
    public class PriceGroupsInput 
    {
        public string CultureCode { get; set; }
        public int LegacyStoreId { get; set; }
        public int MaxItems { get; set; }
        public string NextPagingToken { get; set; }
        public Guid StoreId { get; set; }
    }
}
