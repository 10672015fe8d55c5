using System;
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    /// <summary>
    /// A shipping method with its price in the requested price group.
    /// </summary>
    public class ShippingMethodViewModel
    {
        public string Description { get; set; }
        public string DisplayName { get; set; }
        [Required]
        public Guid Id { get; set; }
        public string ImageUrl { get; set; }
        [Required]
        public string Name { get; set; }
        [Required]
        public PriceViewModel Price { get; set; }
    }
}
