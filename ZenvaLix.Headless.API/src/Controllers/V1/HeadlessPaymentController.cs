/*
 * Creates a payment request from a body posted by an authenticated caller. The body is mapped to a
 * service input, and the store claims and the request's scheme and authority are written over it.
 * The payment service then creates the payment, and its output is mapped to a view model with the
 * new payment's id and the url to navigate to. Known domain failures from the service become 400
 * responses with fixed messages, and any other exception becomes a 500.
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
using ZenvaLix.Infrastructure.Logging;
using AuthorizeAttribute = ZenvaLix.Headless.Authentication.AuthorizeAttribute;
using ClaimBinder = ZenvaLix.Headless.Mvc.ModelBinders.ClaimBinder;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Authentication;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Headless.Mvc.ModelBinders;

namespace ZenvaLix.Headless.API.Controllers.V1
{
    /// <summary>
    /// Payment creation uses the caller's store claims and the request host; the body cannot
    /// override them.
    /// </summary>
    [RoutePrefix("api/v1/payments")]
    public class HeadlessPaymentController : BaseController
    {
        private readonly IMapper _mapper;

        private readonly APILoggingService _loggingService;

        private readonly IPaymentService _paymentService;

        /// <summary>
        /// All three dependencies are resolved here through ObjectFactory, so the controller takes
        /// no constructor arguments.
        /// </summary>
        public HeadlessPaymentController()
        {
            _mapper = ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<IMapper>();
            _loggingService = ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<APILoggingService>();
            _paymentService = ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<IPaymentService>();
        }

        /// <summary>
        /// Only the body comes from the caller; storeId and legacyStoreId are read from token
        /// claims and excluded from the OpenAPI document.
        /// </summary>
        [HttpPost]
        [Route("")]
        [Authorize]
        [OpenApiOperation("createPayment", "Create Payment", "Create a new payment request")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(CreatePaymentViewModel), Description = "An object with the id of the new payment and the url to navigate to")]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(ErrorsViewModel), Description = "There was a problem with the request, see the returned error(s) in the response body.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel), Description = "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel), Description = "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult CreatePayment(
            [OpenApiIgnore, ClaimBinder.FromClaim(Name = "clientId")]
            Guid storeId,
            [OpenApiIgnore, ClaimBinder.FromClaim(Name = "legacyStoreId")]
            int legacyStoreId,
            [FromBody] CreatePaymentRequest request, CancellationToken token)
        {
            try
            {
                // GetLeftPart(UriPartial.Authority) keeps the scheme, host and any non-default
                // port and drops the path and query. A request to this route on port 8443
                // therefore yields just the scheme, host and ":8443", which the service receives
                // as Domain.
                var baseUrl = Request.RequestUri.GetLeftPart(UriPartial.Authority); 
                // Mapping runs inside the try block, so a failure while mapping the body ends in
                // the catch-all 500.
                var input = _mapper.Map<CreatePaymentInput>(request);

                // The claim values are set after mapping so they replace anything the mapper
                // copied from the request body.
                input.StoreId = storeId;
                input.Domain = baseUrl;
                input.LegacyStoreId = legacyStoreId;
                
                // The cancellation token is handed to the service together with the completed
                // input.
                var output = _paymentService.Create(input, token);
                var result = _mapper.Map<CreatePaymentViewModel>(output);
                return Ok(result);
            }
            catch (BasketNotFoundException e)
            {
                // Each known domain exception is logged with the basket id from the body and
                // translated to a 400 whose fixed message names the failing entity. The
                // exception's own message is only logged, never returned.
                _loggingService.Error<HeadlessBasketController>(e,
                    "Error happened while adding to basket {basketId}, {message}",
                    request.BasketId, e.Message);
                return BadRequest("Basket does not exist.");
            }
            catch (PriceGroupNotFoundException e)
            {
                // An unknown price group is reported as a 400 rather than a 404.
                _loggingService.Error<HeadlessBasketController>(e,
                    "Error happened while adding to basket {basketId}, {message}",
                    request.BasketId, e.Message);
                return BadRequest("PriceGroup does not exist.");
            }
            catch (UnexpectedPipelineException e)
            {
                // A pipeline failure during payment creation is also reported as a 400 here, not a
                // 500.
                _loggingService.Error<HeadlessBasketController>(e,
                    "Error happened while adding to basket {basketId}, {message}",
                    request.BasketId, e.Message);
                return BadRequest("Execution of the pipeline failed.");
            }
            catch (PaymentMethodNotFoundException e)
            {
                _loggingService.Error<HeadlessBasketController>(e,
                    "Error happened while adding to basket {basketId}, {message}",
                    request.BasketId, e.Message);
                return BadRequest("Payment method does not exist.");
            }
            catch (MissingBillingAddressOnOrderException e)
            {
                // Reported to the caller as a billing address missing from the order.
                _loggingService.Error<HeadlessBasketController>(e,
                    "Error happened while adding to basket {basketId}, {message}",
                    request.BasketId, e.Message);
                return BadRequest("Billing address is missing from the Order.");
            }
            catch (BasketNotBelongToStoreException e)
            {
                // The ownership checks are separate cases: a basket or payment method that exists
                // but belongs to another store gets its own 400 text, distinct from the not-found
                // messages.
                _loggingService.Error<HeadlessBasketController>(e,
                    "Error happened while adding to basket {basketId}, {message}",
                    request.BasketId, e.Message);
                return BadRequest("Basket does not belong to this store.");
            }
            catch (PaymentMethodNotBelongToStoreException e)
            {
                _loggingService.Error<HeadlessBasketController>(e,
                    "Error happened while adding to basket {basketId}, {message}",
                    request.BasketId, e.Message);
                return BadRequest("Payment method does not belong to this store.");
            }
            catch (Exception e)
            {
                // This catch-all sits last, so it only sees exceptions not listed above. C#
                // requires this order, because a general catch placed before the specific ones
                // does not compile.
                _loggingService.Error<HeadlessBasketController>(e,
                    "Error happened while adding to basket {basketId}, {message}",
                    request.BasketId, e.Message);
                return InternalServerError();
            }
        }
    }
}
