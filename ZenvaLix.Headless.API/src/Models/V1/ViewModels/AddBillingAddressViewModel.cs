/*
 * Response for adding a billing address, pairing a required success flag with an optional
 * mini-basket snapshot.
 */
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class AddBillingAddressViewModel
    {
        public MiniBasketViewModel MiniBasket { get; set; }
        [Required]
        public bool Success { get; set; }
    }
}
