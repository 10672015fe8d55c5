/*
 * Adds a Guard check that throws ArgumentException when callback URL input is null, empty or only
 * whitespace, so that no URL is built from it.
 */
using System;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Web.Impl
{
    public static class CallbackUrlGuardExtensions
    {
        public static void NullOrEmptyUrl(this Guard @this, string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                throw new ArgumentException("Input to generate Callback URL cannot be empty. Make sure to either specify absolute or relative URL or (auto).");
            }
        }
    }
}
