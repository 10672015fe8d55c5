/*
 * A module that points the resolved IHttpContextAccessor at a wrapper of the current request when
 * the request begins, and sets it back to null when the request ends. Code that uses the accessor
 * during a request therefore sees that request. Any exception in either step is swallowed.
 */
using System;
using System.Web;
using ZenvaLix.Headless.Application;
using ZenvaLix.Headless.Common.Disposeables;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Headless.API.Infrastructure.Middlewares
{
    internal class HttpContextMiddleware : DisposableBase, IHttpModule
    {
        public void Init(HttpApplication context)
        {
            context.BeginRequest += ContextOnBeginRequest;
            context.EndRequest += ContextOnEndRequest;
        }

        protected override void Dispose(bool isFinalizing)
        {
        }
        
        private void ContextOnBeginRequest(object sender, EventArgs e)
        {
            try
            {
                _contextAccessor.HttpContext = new HttpContextWrapper(HttpContext.Current);
            }
            catch (Exception exception)
            {
            }
        }
        
        private void ContextOnEndRequest(object sender, EventArgs e)
        {
            try
            {
                // Clearing the context means the accessor does not keep the finished request.
                _contextAccessor.HttpContext = null;
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// The accessor is resolved again on each access rather than stored in a field.
        /// </summary>
        private IHttpContextAccessor _contextAccessor => ObjectFactory.Instance.Resolve<IHttpContextAccessor>();
    }
}
