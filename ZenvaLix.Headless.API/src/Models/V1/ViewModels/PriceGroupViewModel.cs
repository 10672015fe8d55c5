/*
 * Price group identifier and name, both required.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class PriceGroupViewModel
    {
        /// <summary>
        /// A Guid, matching FeeViewModel's PriceGroupId.
        /// </summary>
        [Required]
        public Guid Id { get; set; }
        [Required]
        public string Name { get; set; }
    }
}
