/*
 * One catalog in a listing, identified by a Guid, with a required name and an optional collection
 * of entity properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class CatalogViewModel
    {
        [Required]
        public Guid Id { get; set; }
        [Required]
        public string Name { get; set; }
        public IReadOnlyCollection<EntityPropertyViewModel> EntityProperties { get; set; }
    }
}
