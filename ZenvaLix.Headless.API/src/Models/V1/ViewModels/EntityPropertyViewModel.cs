using System;
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    /// <summary>
    /// One value of an entity's property, in one version and culture.
    /// </summary>
    public class EntityPropertyViewModel
    {
        [Required]
        public Guid Id { get; set; }
        public string Value { get; set; }
        [Required]
        public int Version { get; set; }
        public string CultureCode { get; set; }
    }
}
