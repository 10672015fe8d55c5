/*
 * Keeps an HTTP context per asynchronous flow: setting it stores the context in a process-wide
 * dictionary under a fresh Guid held in an AsyncLocal, and reading looks that Guid up again.
 * Because AsyncLocal values flow into awaited continuations and tasks started afterward, later
 * code in the same flow sees the context set earlier.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Web;
using ZenvaLix.Headless.Application;

namespace ZenvaLix.Headless.Infrastructure
{
    public class HttpContextAccessor : IHttpContextAccessor, IDisposable
    {
        public HttpContextBase HttpContext
        {
            get
            {
                _allContexts.TryGetValue(_asyncLocal.Value, out var httpContext);
                return httpContext;
            }
            set
            {
                _asyncLocal.Value = Guid.NewGuid();
                _allContexts.TryAdd(_asyncLocal.Value, value);
            }
        }
        
        public void Dispose()
        {
            // Removes only the entry under the calling flow's current key; the dictionary is
            // static and shared by every instance.
            _allContexts.TryRemove(_asyncLocal.Value, out _);
        }
        
        private static readonly ConcurrentDictionary<Guid, HttpContextBase> _allContexts = 
            new ConcurrentDictionary<Guid, HttpContextBase>();
    
        private static readonly AsyncLocal<Guid> _asyncLocal = new AsyncLocal<Guid>();
    }
}
