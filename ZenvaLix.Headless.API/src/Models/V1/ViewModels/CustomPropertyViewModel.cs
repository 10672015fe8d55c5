/*
 * Custom property as returned to clients; unlike the request form, it carries a Guid id.
 */
using System;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class CustomPropertyViewModel
    {
        public Guid Id { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
