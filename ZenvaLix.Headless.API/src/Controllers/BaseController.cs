/*
 * Gives API controllers a shared base that applies model, JSON, validation, context and CORS
 * filters, and documents 500 responses as ErrorsViewModel. Its helpers build 400 and 404 results.
 * A plain string is wrapped into a single ErrorViewModel whose code names the status, while any
 * other content is content-negotiated as it is. The Filter attribute brackets each action: it
 * stores the current HttpContext in a resolved accessor before the action runs and disposes that
 * accessor afterwards.
 */
namespace ZenvaLix.Headless.API.Controllers
{
    using System.Net;
    using System.Net.Http;
    using System.Text;
    using System.Web.Http;
    using System.Web.Http.Results;
    using NSwag.Annotations;
    using ZenvaLix.Headless.API.Infrastructure.Filters;
    using ZenvaLix.Headless.API.Models.V1.ViewModels;
    using ZenvaLix.Headless.Application;
    using ZenvaLix.Headless.Mvc.Formatters;
    using ZenvaLix.Infrastructure;

    [DefaultModelFilter]
    [JsonFormatter]
    [ValidationFilter]
    [Filter]
    [Cors]
    [SwaggerResponse(HttpStatusCode.InternalServerError, typeof(ErrorsViewModel),
        Description = "An internal server error happened while handling the request.")]
    public abstract class BaseController : ApiController
    {
        /// <summary>
        /// A string is wrapped in ErrorsViewModel and passed back into this method, which then
        /// takes the default branch. For example, BadRequest("bad id") yields a 400 with one error
        /// coded BadRequest.
        /// </summary>
        protected IHttpActionResult BadRequest<T>(T content)
        {
            switch (content)
            {
                case string s:
                    return BadRequest(new ErrorsViewModel(new[] { ErrorViewModel.Create(s, "BadRequest") }));
                default:
                    return new NegotiatedContentResult<T>(HttpStatusCode.BadRequest, content, this);
            }
        }
        
        /// <summary>
        /// Skips content negotiation and sends the text as it is, in UTF-8, with the caller's media
        /// type.
        /// </summary>
        protected IHttpActionResult BadRequest(string content, string mime)
        {
            return new ResponseMessageResult(new HttpResponseMessage(HttpStatusCode.BadRequest)
                { Content = new StringContent(content, Encoding.UTF8, mime) });
        }

        /// <summary>
        /// Works like BadRequest&lt;T&gt;, but with status 404 and the error code NotFound.
        /// </summary>
        protected IHttpActionResult NotFound<T>(T content)
        {
            switch (content)
            {
                case string s:
                    return NotFound(new ErrorsViewModel(new[] { ErrorViewModel.Create(s, "NotFound") }));
                default:
                    return new NegotiatedContentResult<T>(HttpStatusCode.NotFound, content, this);
            }
        }

        /// <summary>
        /// Shared description texts for OpenAPI response attributes.
        /// </summary>
        internal static class OpenApi
        {
            internal const string BAD_REQUEST_DEFAULT = "There was a problem with the request, see the returned error(s) in the response body.";
            internal const string FORBIDDEN_DEFAULT = "The authentication token does not have access to this endpoint.";
            internal const string UNAUTHORIZED_DEFAULT = "The endpoint requires authentication.";
        }
    }
    
    public class Filter : System.Web.Http.Filters.ActionFilterAttribute
    {
        private ZenvaLix.Headless.Application.IHttpContextAccessor ContextAccessor => ObjectFactory.Instance.Resolve<IHttpContextAccessor>();

        /// <summary>
        /// Disposes the accessor once the action has run, which ends what OnActionExecuting set up.
        /// </summary>
        public override void OnActionExecuted(System.Web.Http.Filters.HttpActionExecutedContext actionExecutedContext)
        {
            ((System.IDisposable)this.ContextAccessor).Dispose();
            base.OnActionExecuted(actionExecutedContext);
        }

        public override void OnActionExecuting(System.Web.Http.Controllers.HttpActionContext actionContext)
        {
            // Outside an ASP.NET request, where HttpContext.Current is null, no context is stored.
            if (System.Web.HttpContext.Current != null)
            {
                ContextAccessor.HttpContext = new System.Web.HttpContextWrapper(System.Web.HttpContext.Current);
            }
            
            base.OnActionExecuting(actionContext);
        }
    }
}
