/*
 * Paging request for catalogs: MaxItems per page, and the NextPagingToken from the previous page
 * to go on.
 */
using System;

namespace ZenvaLix.Headless.Domain
{
    public class CatalogsInput 
    {
        public string CultureCode { get; set; }
        public int LegacyStoreId { get; set; }
        public int MaxItems { get; set; }
        public string NextPagingToken { get; set; }            
        public Guid PriceGroupId { get; set; }
        public Guid StoreId { get; set; }
    }
}
