/*
 * Gives API controllers one shared way to run an action body and turn known exceptions into HTTP
 * error responses, in a synchronous and an asynchronous form. A derived controller passes its work
 * as a lambda. The helper returns that lambda's result unchanged on success; otherwise it picks a
 * status by exception type and writes the exception message into the response. The security
 * service is also exposed to subclasses, resolved through the object factory.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Results;
using Newtonsoft.Json;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;
using ZenvaLix.SystemHttp.Helpers;
using ZenvaLix.SystemHttp.Validators;

namespace ZenvaLix.SystemHttp.Controllers.v2
{

    /// <summary>
    /// Base class for Zenvalix API Endpoints
    /// </summary>    
    public abstract class ZenvalixApiBaseController : ApiController
    {
        /// <summary>
        /// Resolved from the object factory on each read; the controller keeps no reference of its
        /// own.
        /// </summary>
        public ISecurityService SecurityService => ObjectFactory.Instance.Resolve<ISecurityService>();

        /// <summary>
        /// Async version of the mapping below. Its catch list is shorter: no component-not-found,
        /// NotSupported or ArgumentException handling, and InvalidOperationException maps to 409
        /// instead of 400.
        /// </summary>
        protected virtual async Task<IHttpActionResult> TranslatingExceptionToHttpStatusAsync<T>(Func<Task<T>> body)
            where T : IHttpActionResult
        {
            try
            {
                // Awaiting inside the try is what lets exceptions from the asynchronous body reach
                // the catch blocks below, instead of leaving only a faulted task.
                return await body();
            }
            catch (DetailedValidationException convertedException)
            {
                var response = new HttpResponseMessage(HttpStatusCode.BadRequest);
                var serializedResponse = JsonConvert.SerializeObject(convertedException.Errors, ViewHelpers.CamelCase);
                // The error list is sent as camel-case JSON so the client receives field-level
                // messages.
                response.Content = new StringContent(serializedResponse, Encoding.Default, "application/json");

                // Returns the hand-built message as is, so its status, JSON body and content type
                // reach the client unchanged.
                return new ResponseMessageResult(response);
            }
            catch (ZenvaLix.Exceptions.ValidationException ex)
            {
                // Plain validation failures carry a single message, sent as a 400 with that text.
                return new BadRequestErrorMessageResult(ex.Message, this);
            }
            catch (ZenvaLix.Exceptions.NotFoundException ex)
            {
                // CreateErrorResponse wraps the message in the Web API error body, negotiated
                // against the current request.
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, ex.Message));
            }
            catch (ZenvaLix.Exceptions.UnauthorizedException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Unauthorized, ex.Message));
            }
            catch (ArgumentNullException ex)
            {
                // Only the null-argument case is mapped here; other ArgumentException types are
                // not caught by this variant and propagate.
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, ex.Message));
            }
            catch (System.Security.SecurityException ex)
            {
                // Security exceptions share the 401 status of the domain unauthorized exception.
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Unauthorized, ex.Message));
            }
            catch (InvalidOperationException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Conflict, ex.Message));
            }
        }

        /// <summary>
        /// Runs the body and maps known exceptions to HTTP status codes; any exception not listed
        /// still propagates.
        /// </summary>
        protected virtual IHttpActionResult TranslatingExceptionToHttpStatus<T>(Func<T> body) where T : IHttpActionResult
        {
            try
            {
                return body();
            }
            catch (DetailedValidationException convertedException)
            {
                var response = new HttpResponseMessage(HttpStatusCode.BadRequest);
                var serializedResponse = JsonConvert.SerializeObject(convertedException.Errors, ViewHelpers.CamelCase);
                response.Content = new StringContent(serializedResponse, Encoding.Default, "application/json");

                return new ResponseMessageResult(response);
            }
            catch (ZenvaLix.Exceptions.ValidationException ex)
            {
                return new BadRequestErrorMessageResult(ex.Message, this);
            }
            catch (ZenvaLix.Exceptions.NotFoundException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, ex.Message));
            }
            catch (ZenvaLix.Exceptions.UnauthorizedException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Unauthorized, ex.Message));
            }
            catch (ArgumentNullException ex)
            {
                // This catch must precede the ArgumentException one because ArgumentNullException
                // derives from it; a null argument therefore gives 400, not 406.
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, ex.Message));
            }
            catch (System.Security.SecurityException ex)
            {
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.Unauthorized, ex.Message));
            }
            catch (Castle.MicroKernel.ComponentNotFoundException ex)
            {
                // A component the container cannot resolve is reported as 404, the same status as
                // a missing entity.
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotFound, ex.Message));
            }
            catch (NotSupportedException ex)
            {
                // NotSupportedException becomes 405 Method Not Allowed.
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.MethodNotAllowed, ex.Message));
            }
            catch (ArgumentException ex)
            {
                // Catches the remaining argument errors, for example ArgumentOutOfRangeException,
                // and answers 406.
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.NotAcceptable, ex.Message));
            }
            catch (InvalidOperationException ex)
            {
                // Listed last; in this variant it gives 400.
                return ResponseMessage(Request.CreateErrorResponse(HttpStatusCode.BadRequest, ex.Message));
            }
        }
    }
}
