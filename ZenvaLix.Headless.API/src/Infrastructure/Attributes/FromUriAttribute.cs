/*
 * An empty internal marker attribute for parameters or classes, flagged obsolete so the compiler
 * warns wherever it is used.
 */
namespace ZenvaLix.Headless.API.Infrastructure.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Class)]
    [Obsolete("Should only be used when another modelbinder is used")]
    internal sealed class FromUriAttribute : Attribute
    {
    }
}
