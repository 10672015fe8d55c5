using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.Request
{
    /// <summary>
    /// A new property (key and value) for a basket or one of its lines.
    /// </summary>
    public class AddBasketOrderPropertyRequest
    {
        [Required] public string CultureCode { get; set; }

        [Required] public string Key { get; set; }

        [Required] public string Value { get; set; }

        [Required] public string PriceGroupId { get; set; }
    }
}
