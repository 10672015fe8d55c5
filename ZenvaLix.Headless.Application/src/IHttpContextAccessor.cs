/*
 * Disposable holder for a settable HttpContextBase, so callers can both read and replace it.
 */
using System;
using System.Web;

namespace ZenvaLix.Headless.Application
{
    public interface IHttpContextAccessor : IDisposable
    {
        HttpContextBase HttpContext { get; set; }
    }
}
