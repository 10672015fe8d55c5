/*
 * Serves GET api/v1/shipping-methods for authorized callers. A null query model gets a 400.
 * Otherwise the request is mapped to a ShippingMethodsInput, the store id from the clientId claim
 * and the request's scheme, host and port are set on it, and the shipping method service is called
 * with the cancellation token. The result is mapped to a ShippingMethodsViewModel and returned as
 * 200. Five exception types each become a 400 with a fixed message after being logged: missing
 * shipping method price, price group or country, an out-of-range max item count, and a bad paging
 * token. Any other exception becomes a 500.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Web.Http;
using AutoMapper;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.API.Models.V1.ViewModels;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Authentication;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Headless.Mvc.ModelBinders.ClaimBinder;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;
using NSwag.Annotations;

namespace ZenvaLix.Headless.API.Controllers.V1
{
    [RoutePrefix("api/v1/shipping-methods")]
    public class ShippingMethodController : BaseController
    {
        private readonly ILoggingService _loggingService;
        private readonly IMapper _mapper;
        private readonly IShippingMethodService _shippingMethodService;

        /// <summary>
        /// Dependencies are pulled from ObjectFactory in the parameterless constructor rather than
        /// injected.
        /// </summary>
        public ShippingMethodController()
        {
            _mapper = ObjectFactory.Instance.Resolve<IMapper>();
            _loggingService = ObjectFactory.Instance.Resolve<ILoggingService>();
            _shippingMethodService = ObjectFactory.Instance.Resolve<IShippingMethodService>();
        }

        [ZenvaLix.Headless.Authentication.Authorize]
        [HttpGet]
        [Route("")]
        [OpenApiOperation("getShippingMethods", "Get Shipping Methods", "Get the available shipping methods")]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, typeof(ShippingMethodsViewModel), Description = "Successfully retrieved the list of shipping methods. Note that the result might be paged.")]
        [SwaggerResponse(System.Net.HttpStatusCode.BadRequest, typeof(ErrorsViewModel), Description = "There was a problem with the request, see the returned error(s) in the response body.")]
        [SwaggerResponse(System.Net.HttpStatusCode.Unauthorized, typeof(ErrorsViewModel), Description = "The endpoint requires authentication.")]
        [SwaggerResponse(System.Net.HttpStatusCode.Forbidden, typeof(ErrorsViewModel), Description = "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult GetMethods([OpenApiIgnore, FromClaim(Name = "clientId")] Guid storeId, [FromUri] ShippingMethodsRequest request,CancellationToken token)
        {
            // This check sits outside the try, so nothing is logged for it, and its 400 body is
            // just the word request.
            if (request == null)
            {
                return BadRequest("request");
            }

            try
            {
                // Computed before the mapping call and captured by the lambda below;
                // GetLeftPart(Authority) drops the path and query.
                var domainName = Request.RequestUri.GetLeftPart(System.UriPartial.Authority);
                var output = _mapper.Map<ShippingMethodsInput>(request, options =>
                {
                    // AfterMap runs once member mapping is done, so the StoreId and Domain set
                    // here win over any value the mapping configuration assigns.
                    options.AfterMap((_, s) =>
                    {
                        s.StoreId = storeId;
                        s.Domain = domainName;
                    });
                });

                var result = _shippingMethodService.Get(output, token);

                var viewModel = _mapper.Map<ShippingMethodsViewModel>(result);

                return Ok(viewModel);
            }
            catch (ShippingMethodPriceNotFoundException ex)
            {
                _loggingService.Error<ShippingMethodController>(ex, "Error happened while getting shipping methods, {message}", ex.Message);
                return BadRequest("Shipping method price does not exist.");

            }
            catch (PriceGroupNotFoundException ex)
            {
                _loggingService.Error<ShippingMethodController>(ex, "Error happened while getting shipping methods, {message}", ex.Message);
                return BadRequest("PriceGroup does not exist.");

            }
            catch (CountryNotFoundException ex)
            {
                _loggingService.Error<ShippingMethodController>(ex, "Error happened while getting shipping methods, {message}", ex.Message);

                return BadRequest("Country does not exist.");
            }
            catch (InvalidMaxItemsException ex)
            {
                _loggingService.Error<ShippingMethodController>(ex, "Error happened while getting shipping methods, {message}", ex.Message);

                // The message states the accepted range as greater than 0 and at most 250, with
                // 250 written inline as a literal rather than read from the code that raises the
                // exception.
                return BadRequest($"'Max Items' must be greater than '0' and must be less than or equal to '{250}'.");
            }
            catch (InvalidPagingTokenException ex)
            {
                _loggingService.Error<ShippingMethodController>(ex, "Error happened while getting shipping methods, {message}", ex.Message);

                return BadRequest("Not a valid paging token");
            }
            catch (Exception ex)
            {
                // Any exception not matched above, including mapper errors, ends here, so this
                // must remain the last catch.
                _loggingService.Error<ShippingMethodController>(ex, "Error happened while getting shipping methods, {message}", ex.Message);

                return InternalServerError();
            }
        }
    }
}
