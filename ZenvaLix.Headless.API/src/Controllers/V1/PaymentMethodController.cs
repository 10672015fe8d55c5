/*
 * Serves GET api/v1/payment-methods for authorized callers. A null query model gets a 400.
 * Otherwise the country string and the optional price group string become GUIDs, the request is
 * mapped to a PaymentMethodsInput, and the store id, price group, country and request domain are
 * set on it before it goes to the payment method service with the cancellation token. The output
 * is mapped to a PaymentMethodsViewModel and returned as 200. Price group and country lookup
 * failures thrown as exceptions become 400s, and any other exception is logged and becomes a 500.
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
    [RoutePrefix("api/v1/payment-methods")]
    public class PaymentMethodController : BaseController
    {
        private readonly ILoggingService _loggingService;
        private readonly IMapper _mapper;
        private readonly IPaymentMethodService _paymentMethodService;

        /// <summary>
        /// Dependencies are resolved from the ObjectFactory locator, not injected, so the
        /// controller can be created with no arguments; each controller instance resolves its own
        /// set.
        /// </summary>
        public PaymentMethodController()
        {
            _mapper = ObjectFactory.Instance.Resolve<IMapper>();
            _loggingService = ObjectFactory.Instance.Resolve<ILoggingService>();
            _paymentMethodService = ObjectFactory.Instance.Resolve<IPaymentMethodService>();
        }

        [ZenvaLix.Headless.Authentication.Authorize]
        [HttpGet]
        [Route("")]
        [OpenApiOperation("getPaymentMethods", "Get Payment Methods", "Get the available payment methods")]
        [SwaggerResponse(System.Net.HttpStatusCode.OK, typeof(PaymentMethodsViewModel), Description = "Successfully retrieved the list of payment methods. Note that the result may be paged.")]
        [SwaggerResponse(System.Net.HttpStatusCode.BadRequest, typeof(ErrorsViewModel), Description = "There was a problem with the request, see the returned error(s) in the response body.")]
        [SwaggerResponse(System.Net.HttpStatusCode.Unauthorized, typeof(ErrorsViewModel), Description = "The endpoint requires authentication.")]
        [SwaggerResponse(System.Net.HttpStatusCode.Forbidden, typeof(ErrorsViewModel), Description = "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult GetPaymentMethods([OpenApiIgnore, FromClaim(Name = "clientId")] Guid storeId, [FromUri] PaymentMethodsRequest request,CancellationToken token)
        {
            try
            {
                if (request == null)
                {
                    return BadRequest("The request cannot be empty.");
                }

                // Guid.Parse throws when CountryId is null or not a GUID. None of the typed
                // catches handles that exception, so it is logged and the caller gets a 500.
                var countryId = Guid.Parse(request.CountryId);
                Guid? priceGroupId = null;
                // Price group is optional. Null or empty leaves priceGroupId null, a parsable GUID
                // is used, and any other text gets the same 400 message as
                // PriceGroupNotFoundException.
                if (!string.IsNullOrEmpty(request.PriceGroupId))
                {
                    if (Guid.TryParse(request.PriceGroupId, out var priceGroupIdValue))
                    {
                        priceGroupId = priceGroupIdValue;
                    }
                    else
                    {
                        return BadRequest("PriceGroup does not exist.");
                    }
                }

                // The properties set below are assigned after mapping, so they replace whatever
                // the mapper put in those members.
                var paymentMethodsInput = _mapper.Map<PaymentMethodsInput>(request);
                paymentMethodsInput.StoreId = storeId;
                paymentMethodsInput.PriceGroupId = priceGroupId;
                paymentMethodsInput.CountryId = countryId;
                // GetLeftPart(Authority) keeps the scheme, host and port of the request URI and
                // drops the path and query.
                paymentMethodsInput.Domain = Request.RequestUri.GetLeftPart(System.UriPartial.Authority);

                var paymentMethodsOutput = _paymentMethodService.Get(paymentMethodsInput, token);

                var viewModel = _mapper.Map<PaymentMethodsViewModel>(paymentMethodsOutput);

                return Ok(viewModel);
            }
            catch (PriceGroupNotFoundException ex)
            {
                _loggingService.Error<PaymentMethodController>(ex, "Error happened while getting payment methods, {message}", ex.Message);
                return BadRequest("PriceGroup does not exist.");
            }
            catch (CountryNotFoundException ex)
            {
                _loggingService.Error<PaymentMethodController>(ex, "Error happened while getting payment methods, {message}", ex.Message);
                return BadRequest("Country does not exist.");
            }
            catch (Exception ex)
            {
                // This catch-all must stay after the typed catches, since C# rejects a more
                // specific catch placed after it.
                _loggingService.Error<PaymentMethodController>(ex, "Error happened while getting payment methods, {message}", ex.Message);

                return InternalServerError();
            }
        }
    }
}
