/*
 * Response after adding shipping information: a required success flag and, optionally, the updated
 * mini basket.
 */
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class AddShippingInformationViewModel
    {
        [Required]
        public bool Success { get; set; }
        public MiniBasketViewModel MiniBasket { get; set; }
    }
}
