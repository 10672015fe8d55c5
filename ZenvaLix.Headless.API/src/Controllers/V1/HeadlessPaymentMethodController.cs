/*
 * Serves a single authenticated GET that returns the payment methods available to the calling
 * store for a country and optional price group. The store id comes from the caller's clientId
 * claim. The request is mapped with AutoMapper into a PaymentMethodsInput. Parsed ids and the
 * request's scheme-and-authority are then set on that input before it is passed to
 * IPaymentMethodService. Known lookup failures become 400 responses, and any other exception is
 * logged and returned as 500.
 */
using System;
using System.Net;
using System.Threading;
using System.Web.Http;
using AutoMapper;
using NSwag.Annotations;
using ZenvaLix.Headless.Annotations;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.API.Models.V1.ViewModels;
using APILoggingService = ZenvaLix.Infrastructure.Logging.ILoggingService;
using AuthorizeAttribute = ZenvaLix.Headless.Authentication.AuthorizeAttribute;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Authentication;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Headless.Mvc.ModelBinders;

namespace ZenvaLix.Headless.API.Controllers.V1
{
    [RoutePrefix("api/v1/payment-methods")]
    public class HeadlessPaymentMethodController : BaseController
    {
        private readonly IMapper _mapper;

        private readonly APILoggingService _loggingService;

        private readonly IPaymentMethodService _paymentMethodService;

        /// <summary>
        /// Dependencies are resolved from the global ObjectFactory rather than injected.
        /// </summary>
        public HeadlessPaymentMethodController()
        {
            _mapper = ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<IMapper>();
            _loggingService = ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<APILoggingService>();
            _paymentMethodService = ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<IPaymentMethodService>();
        }

        [HttpGet]
        [Route("")]
        [Authorize]
        [OpenApiOperation("getPaymentMethods", "Get Payment Methods", "Get the available payment methods")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(PaymentMethodsViewModel), Description = "Successfully retrieved the list of payment methods. Note that the result may be paged.")]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(ErrorsViewModel), Description = "There was a problem with the request, see the returned error(s) in the response body.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel), Description = "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel), Description = "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult GetPaymentMethods(
            [OpenApiIgnore, ClaimBinder.FromClaim(Name = "clientId")]
            Guid storeId, 
            [FromUri] PaymentMethodsRequest request,
            CancellationToken token)
        {
            try
            {
                if (request == null)
                {
                    return BadRequest("The request cannot be empty.");
                }

                // Unlike PriceGroupId, CountryId is parsed with Guid.Parse, so a value that isn't
                // a GUID throws and ends in the general catch below.
                var countryId = Guid.Parse(request.CountryId);
                Guid? priceGroupId = null;

                // Price group is optional: null or empty leaves it null, while any value that
                // isn't a GUID is reported as a missing price group.
                if (!string.IsNullOrEmpty(request.PriceGroupId))
                {
                   if (!Guid.TryParse(request.PriceGroupId, out var pgId))
                   {
                       return BadRequest("PriceGroup does not exist.");
                   }
                    
                   priceGroupId = pgId;
                }
                
                // Values mapped from the request are then overwritten with the claim store id and
                // the parsed GUIDs.
                var input = _mapper.Map<PaymentMethodsInput>(request);
                input.StoreId = storeId;
                input.PriceGroupId = priceGroupId; 
                input.CountryId = countryId;
                input.Domain = Request.RequestUri.GetLeftPart(UriPartial.Authority);
                
                var output = _paymentMethodService.Get(input, token);
                var result = _mapper.Map<PaymentMethodsViewModel>(output);
                return Ok(result);
            }
            catch (PriceGroupNotFoundException e)
            {
                _loggingService.Error<HeadlessPaymentMethodController>(e,
                    "Error happened while getting payment methods, {message}",
                    e.Message);
                return BadRequest("PriceGroup does not exist.");
            }
            catch (CountryNotFoundException e)
            {
                _loggingService.Error<HeadlessPaymentMethodController>(e,
                    "Error happened while getting payment methods, {message}",
                    e.Message);
                return BadRequest("Country does not exist.");
            }
            catch (Exception e)
            {
                _loggingService.Error<HeadlessPaymentMethodController>(e,
                    "Error happened while getting payment methods, {message}",
                    e.Message);
                return InternalServerError();
            }
        }
    }
}
