/*
 * Response after updating an order line: an optional mini basket and a required success flag.
 */
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class UpdateOrderLineViewModel
    {
        public MiniBasketViewModel MiniBasket { get; set; }
        [Required]
        public bool Success { get; set; }
    }
}
