/*
 * Wraps a collection of custom properties as a single response object.
 */
using System.Collections.Generic;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class CustomPropertiesViewModel
    {
        public IReadOnlyCollection<CustomPropertyViewModel> CustomProperties { get; set; }
    }
}
