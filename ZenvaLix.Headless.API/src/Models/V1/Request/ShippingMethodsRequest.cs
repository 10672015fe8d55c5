/*
 * Holds query options for listing shipping methods by country, culture and price group, paged by
 * token; MaxItem defaults to 250.
 */
namespace ZenvaLix.Headless.API.Models.V1.Request
{
    public class ShippingMethodsRequest
    {
        public string CountryId { get; set; }

        public int MaxItem { get; set; } = 250;

        public string CultureCode { get; set; }

        public string NextPagingToken { get; set; }

        public string PriceGroupId { get; set; }
    }
}
