/*
 * Replaces null arguments of class type with fresh instances from their parameterless constructors
 * before the action runs, so actions get an empty model instead of null.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

namespace ZenvaLix.Headless.API.Infrastructure.Filters
{
    internal class DefaultModelFilter : ActionFilterAttribute
    {
        public override Task OnActionExecutingAsync(HttpActionContext ctx, CancellationToken token)
        {
            foreach (var param in ctx.ActionDescriptor.GetParameters())
            {
                // Value-type parameters keep their value, and cancellation is checked for every
                // parameter whichever branch runs.
                if (ctx.ActionArguments[param.ParameterName] == null && param.ParameterType.IsClass)
                {
                    token.ThrowIfCancellationRequested();
                    ctx.ActionArguments[param.ParameterName] = Activator.CreateInstance(param.ParameterType);
                }
                else
                {
                    token.ThrowIfCancellationRequested();
                }
            }

            return base.OnActionExecutingAsync(ctx, token);
        }
    }
}
