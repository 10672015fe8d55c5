/*
 * Holds query options for listing payment methods, filtered by country, culture and price group
 * and paged by token; MaxItems defaults to 250.
 */
namespace ZenvaLix.Headless.API.Models.V1.Request
{
    public class PaymentMethodsRequest
    {
        public string CountryId { get; set; }

        public int MaxItems { get; set; } = 250;

        public string CultureCode { get; set; }

        public string NextPagingToken { get; set; }

        public string PriceGroupId { get; set; }
    }
}
