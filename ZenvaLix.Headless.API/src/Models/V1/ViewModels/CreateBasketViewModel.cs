/*
 * Response to basket creation, holding only the new basket's Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class CreateBasketViewModel
    {
        [Required]
        public Guid BasketId { get; set; }
    }
}
