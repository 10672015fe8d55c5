/*
 * Paging request for payment methods by country and store; PriceGroupId is nullable, so it may be
 * left out.
 */
using System;

namespace ZenvaLix.Headless.Domain
{
    public class PaymentMethodsInput 
    {
        public Guid CountryId { get; set; }
        public string CultureCode { get; set; }
        public string Domain { get; set; }
        public int MaxItems { get; set; }
        public string NextPagingToken { get; set; }        
        public Guid? PriceGroupId { get; set; }
        public Guid StoreId { get; set; }
    }
}
