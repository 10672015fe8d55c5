/*
 * Response to an add-to-basket call: a success flag and an optional mini basket.
 */
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class AddToBasketViewModel
    {
        [Required]
        public bool Success { get; set; }
        public MiniBasketViewModel MiniBasket { get; set; }
    }
}
