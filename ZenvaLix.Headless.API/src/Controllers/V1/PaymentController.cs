/*
 * Creates a payment for a basket on behalf of the store named in the caller's token. The request
 * body is mapped to a service input. The store ids from the claims and the scheme-and-authority
 * part of the request URL are then set on that input. The payment service's output is mapped to a
 * view model holding the new payment id and the URL to navigate to. Seven known service exceptions
 * each become a 400 with a fixed message, and anything else becomes a 500. Each failure is logged
 * with the basket id from the request.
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
using FromClaimAttribute = ZenvaLix.Headless.Mvc.ModelBinders.ClaimBinder.FromClaimAttribute;

namespace ZenvaLix.Headless.API.Controllers.V1
{
    /// <summary>
    /// Starts a payment for a basket and returns the new payment id and the URL to navigate to.
    /// </summary>
    [RoutePrefix("api/v1/payments")]
    public class PaymentController : BaseController
    {
        private readonly ILoggingService _loggingService;
        private readonly IMapper _mapper;
        private readonly IPaymentService _paymentService;

        /// <summary>
        /// Dependencies are resolved from the global container at construction, so the container
        /// must already be configured when Web API creates this controller.
        /// </summary>
        public PaymentController()
        {
            _mapper = ObjectFactory.Instance.Resolve<IMapper>();
            _loggingService = ObjectFactory.Instance.Resolve<ILoggingService>();
            _paymentService = ObjectFactory.Instance.Resolve<IPaymentService>();
        }

        /// <summary>
        /// The body binds to CreatePaymentRequest. The store ids are bound from the clientId and
        /// legacyStoreId claims and do not appear in the OpenAPI description.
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
            [OpenApiIgnore][FromClaim(Name = "clientId")]Guid storeId,
            [OpenApiIgnore][FromClaim(Name = "legacyStoreId")]int legacyStoreId,
            [FromBody] CreatePaymentRequest request,
            CancellationToken token)
        {
            try
            {
                // GetLeftPart with UriPartial.Authority keeps the scheme, host and any non-default
                // port, and drops the path and query. A call to this endpoint on port 8443 yields
                // only the scheme, host and ":8443" part.
                var domain = Request.RequestUri.GetLeftPart(UriPartial.Authority);
                // Mapping happens before the three assignments below, which then overwrite
                // whatever the mapping put in those properties.
                var createPaymentInput = _mapper.Map<CreatePaymentInput>(request);
                // Store ids are set after mapping, so values from the body cannot replace the ones
                // taken from the token claims.
                createPaymentInput.StoreId = storeId;
                // Domain is taken from the incoming request rather than from the body, so it
                // reflects the address the caller actually used.
                createPaymentInput.Domain = domain;
                createPaymentInput.LegacyStoreId = legacyStoreId;
                // Each known failure below gets its own 400 message; the log text and logger type
                // are shared with the basket controller.
                var createPaymentOutput = _paymentService.Create(createPaymentInput, token);
                // The output is mapped inside the try, so a mapping failure is handled by the
                // general catch and returns a 500.
                var createPaymentViewModel = _mapper.Map<CreatePaymentViewModel>(createPaymentOutput);

                return Ok(createPaymentViewModel);
            }
            catch (BasketNotFoundException e)
            {
                // The specific catches sit above the general one, so each known failure gets its
                // own 400 text instead of a 500.
                _loggingService.Error<BasketController>(e, "Error happened while adding to basket {basketId}, {message}", request.BasketId,
                    e.Message);
                return BadRequest("Basket does not exist.");
            }
            catch (PriceGroupNotFoundException e)
            {
                _loggingService.Error<BasketController>(e, "Error happened while adding to basket {basketId}, {message}", request.BasketId,
                    e.Message);
                return BadRequest("PriceGroup does not exist.");
            }
            catch (UnexpectedPipelineException e)
            {
                _loggingService.Error<BasketController>(e, "Error happened while adding to basket {basketId}, {message}", request.BasketId,
                    e.Message);
                return BadRequest("Execution of the pipeline failed.");
            }
            catch (PaymentMethodNotFoundException e)
            {
                _loggingService.Error<BasketController>(e, "Error happened while adding to basket {basketId}, {message}", request.BasketId,
                    e.Message);
                return BadRequest("Payment method does not exist.");
            }
            catch (MissingBillingAddressOnOrderException e)
            {
                _loggingService.Error<BasketController>(e, "Error happened while adding to basket {basketId}, {message}", request.BasketId,
                    e.Message);
                return BadRequest("Billing address is missing from the Order.");
            }
            catch (BasketNotBelongToStoreException e)
            {
                // This and the next catch cover a basket or payment method that exists but belongs
                // to a store other than the one in the claims.
                _loggingService.Error<BasketController>(e, "Error happened while adding to basket {basketId}, {message}", request.BasketId,
                    e.Message);
                return BadRequest("Basket does not belong to this store.");
            }
            catch (PaymentMethodNotBelongToStoreException e)
            {
                _loggingService.Error<BasketController>(e, "Error happened while adding to basket {basketId}, {message}", request.BasketId,
                    e.Message);
                return BadRequest("Payment method does not belong to this store.");
            }
            catch (Exception e)
            {
                // Any unlisted exception lands here, including cancellation through the token, and
                // the caller gets a 500 with no message.
                _loggingService.Error<BasketController>(e, "Error happened while adding to basket {basketId}, {message}", request.BasketId,
                    e.Message);
                return InternalServerError();
            }
        }
    }
}
