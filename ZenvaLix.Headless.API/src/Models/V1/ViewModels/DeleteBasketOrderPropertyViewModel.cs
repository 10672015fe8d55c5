/*
 * Response after deleting a basket order property: a required success flag and an optional mini
 * basket.
 */
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class DeleteBasketOrderPropertyViewModel
    {
        [Required]
        public bool Success { get; set; }
        public MiniBasketViewModel MiniBasket { get; set; }
    }
}
