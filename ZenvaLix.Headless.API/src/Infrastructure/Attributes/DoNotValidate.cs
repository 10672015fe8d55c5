/*
 * An empty marker attribute that can only be placed on parameters.
 */
namespace ZenvaLix.Headless.API.Infrastructure.Attributes
{
    using System;
    
    [AttributeUsage(AttributeTargets.Parameter)]
    public class DoNotValidate : Attribute
    {
    }
}
