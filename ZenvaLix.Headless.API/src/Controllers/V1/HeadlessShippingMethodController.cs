/*
 * Serves GET requests for the shipping methods of the store named in the token's clientId claim. A
 * non-null query is mapped to ShippingMethodsInput, the claim store and the request's host are
 * forced onto it, and the service result is mapped to a view model and returned with 200. Listed
 * domain exceptions each become a 400 with fixed text, and any other exception becomes a bare 500;
 * every caught exception is logged first.
 */
using System;
using System.Net;
using System.Threading;
using System.Web.Http;
using AutoMapper;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.API.Models.V1.ViewModels;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Authentication;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Headless.Mvc.ModelBinders;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;
using NSwag.Annotations;
using AuthorizeAttribute = ZenvaLix.Headless.Authentication.AuthorizeAttribute;

namespace ZenvaLix.Headless.API.Controllers.V1
{
    /// <summary>
    /// Every route in this controller sits under api/v1/shipping-methods, so the single action
    /// answers GET on the prefix itself.
    /// </summary>
    [RoutePrefix("api/v1/shipping-methods")]
    public class HeadlessShippingMethodController : BaseController
    {
        private readonly ILoggingService _loggingService;
        private readonly IMapper _mapper;
        private readonly IShippingMethodService _shippingMethodService;

        /// <summary>
        /// Dependencies come from the service locator, so the framework can build the controller
        /// with no arguments.
        /// </summary>
        public HeadlessShippingMethodController()
        {
            _mapper = ObjectFactory.Instance.Resolve<IMapper>();
            _loggingService = ObjectFactory.Instance.Resolve<ILoggingService>();
            _shippingMethodService = ObjectFactory.Instance.Resolve<IShippingMethodService>();
        }

        [HttpGet]
        [Route("")]
        [Authorize]
        [OpenApiOperation("getShippingMethods", "Get Shipping Methods", "Get the available shipping methods")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ShippingMethodsViewModel), Description = "Successfully retrieved the list of shipping methods. Note that the result might be paged.")]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(ErrorsViewModel), Description = "There was a problem with the request, see the returned error(s) in the response body.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel), Description = "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel), Description = "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult GetMethods([ClaimBinder.FromClaim(Name = "clientId")][OpenApiIgnore] Guid storeId, [FromUri] ShippingMethodsRequest request, CancellationToken token)
        {
            // This check sits outside the try, so a null request gives a 400 with the bare text
            // "request" rather than being logged.
            if (request == null)
            {
                return BadRequest("request");
            }

            try
            {
                // GetLeftPart with UriPartial.Authority keeps only the scheme, host and any port
                // of the incoming address and drops the path and query, so the service gets the
                // host the caller reached.
                var domain = Request.RequestUri.GetLeftPart(UriPartial.Authority);
                var input = _mapper.Map<ShippingMethodsInput>(request, options =>
                {
                    // AfterMap runs once mapping is done, so the claim store and the domain always
                    // override any matching values taken from the request.
                    options.AfterMap((_, s) =>
                    {
                        s.StoreId = storeId;
                        s.Domain = domain;
                    });
                });
                // The cancellation token goes to the service unchanged; if cancellation makes the
                // service throw, only the last catch applies and the caller gets a 500.
                var shippingMethodsOutput = _shippingMethodService.Get(input, token);
                var shippingMethods = _mapper.Map<ShippingMethodsViewModel>(shippingMethodsOutput);

                return Ok(shippingMethods);
            }
            catch (ShippingMethodPriceNotFoundException exception)
            {
                // Each specific catch logs the full exception but answers with its own fixed text,
                // so the service's message reaches the logs and never the caller.
                _loggingService.Error<HeadlessShippingMethodController>(exception, "Error happened while getting shipping methods, {message}", exception.Message);

                return BadRequest("Shipping method price does not exist.");
            }
			catch (PriceGroupNotFoundException exception)
			{
                _loggingService.Error<HeadlessShippingMethodController>(exception, "Error happened while getting shipping methods, {message}", exception.Message);

                return BadRequest("PriceGroup does not exist.");
            }
			catch (CountryNotFoundException exception)
			{
				_loggingService.Error<HeadlessShippingMethodController>(exception, "Error happened while getting shipping methods, {message}", exception.Message);

				return BadRequest("Country does not exist.");
			}
			catch (InvalidMaxItemsException exception)
            {
                _loggingService.Error<HeadlessShippingMethodController>(exception, "Error happened while getting shipping methods, {message}", exception.Message);

                // The limit of 250 appears only as text in this message; nothing in this method
                // compares the requested count with it.
                return BadRequest($"'Max Items' must be greater than '0' and must be less than or equal to '{250}'.");
            }
            catch (InvalidPagingTokenException exception)
            {
                _loggingService.Error<HeadlessShippingMethodController>(exception, "Error happened while getting shipping methods, {message}", exception.Message);

                // The caller learns only that the paging token was rejected, not why; the reason
                // stays in the log entry above.
                return BadRequest("Not a valid paging token");
            }
            catch (Exception ex)
            {
                // This catch must stay after the specific ones, because C# rejects a catch clause
                // that follows a more general one for the same exception type.
                _loggingService.Error<HeadlessShippingMethodController>(ex, "Error happened while getting shipping methods, {message}", ex.Message);

                // InternalServerError sends a 500 with no body, so no exception detail leaves the
                // server.
                return InternalServerError();
            }
        }
    }
}
