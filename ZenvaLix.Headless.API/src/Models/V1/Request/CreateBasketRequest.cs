/*
 * Request body for creating a basket; only CultureCode is marked required, while Currency and
 * initial custom properties may be omitted.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.Request
{
    public class CreateBasketRequest
    {
        [Required]
        public string CultureCode { get; set; }
        public string Currency { get; set; }
        public IReadOnlyCollection<CustomPropertyRequest> CustomProperties { get; set; }
    }
}
