/*
 * Holds paging options for listing price groups; the culture code is required and MaxItems
 * defaults to 250.
 */
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.Request
{
    public class PriceGroupsRequest
    {
        [Required] public string CultureCode { get; set; }

        public int MaxItems { get; set; } = 250;

        public string NextPagingToken { get; set; }
    }
}
