/*
 * Paging request for shipping methods; unlike the payment method request, CountryId and
 * PriceGroupId are strings and StoreId a Guid.
 */
namespace ZenvaLix.Headless.Domain
{
    public class ShippingMethodsInput 
    {
        public string CountryId { get; set; }
        public string CultureCode { get; set; }
        public string Domain { get; set; }
        public int MaxItems { get; set; }
        public string NextPagingToken { get; set; }
        public string PriceGroupId { get; set; }
        public System.Guid StoreId { get; set; }
    }
}
