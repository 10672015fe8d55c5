/*
 * Extends NSwag's controller attribute for classes only, passing the name to the base and adding
 * an integer Order.
 */
using System;
namespace ZenvaLix.Headless.Annotations
{
    [AttributeUsage(AttributeTargets.Class)]
    public class OpenApiControllerAttribute : NSwag.Annotations.OpenApiControllerAttribute
    {
        /// <summary>
        /// Defaults to 0 when a usage does not set it.
        /// </summary>
        public int Order { get; set; }

        public OpenApiControllerAttribute(string name)
            : base(name)
        {
        }
    }
}
