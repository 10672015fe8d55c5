/*
 * Looks up one order by id for the store named in the caller's token and returns it as a view
 * model. The constructor pulls the order service, mapper and logger from the global container, so
 * that container must be set up before the controller is created. GetBasket turns the route text
 * into a GUID and passes it, with both store ids from the claims, to the order service. It then
 * maps the service output for the response. A not-found error from the service becomes a 404, and
 * any other exception is logged and becomes a 500.
 */
using System;
using System.Net;
using System.Threading;
using System.Web.Http;
using AutoMapper;
using ZenvaLix.Headless.API.Models.V1.ViewModels;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Authentication;
using ZenvaLix.Headless.Mvc.ModelBinders;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;
using NSwag.Annotations;
using AuthorizeAttribute = ZenvaLix.Headless.Authentication.AuthorizeAttribute;
using FromClaimAttribute = ZenvaLix.Headless.Mvc.ModelBinders.ClaimBinder.FromClaimAttribute;

namespace ZenvaLix.Headless.API.Controllers.V1
{
    /// <summary>
    /// Single-order lookup, limited to the store given in the caller's token claims.
    /// </summary>
    [RoutePrefix("api/v1/orders")]
    public class OrderController : BaseController
    {
        private readonly ILoggingService _loggingService;
        private readonly IMapper _mapper;
        private readonly IOrderService _orderService;

        /// <summary>
        /// Web API calls this parameterless constructor, and each dependency is resolved here
        /// through ObjectFactory.Instance rather than injected.
        /// </summary>
        public OrderController()
        {
            _orderService = ObjectFactory.Instance.Resolve<IOrderService>();
            _mapper = ObjectFactory.Instance.Resolve<IMapper>();
            _loggingService = ObjectFactory.Instance.Resolve<ILoggingService>();
        }

        /// <summary>
        /// The route hands orderId over as raw text, so parsing is done inside the method. The two
        /// store ids come from token claims and are hidden from the OpenAPI description.
        /// </summary>
        [HttpGet]
        [Route("{orderId}")]
        [Authorize]
        [OpenApiOperation("getOrder", "Get Order", "Get a specific order")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(GetOrderViewModel), Description = "The order with the supplied orderId")]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel), Description = "No order exists with the supplied orderId")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel), Description = "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel), Description = "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult GetBasket(
            [OpenApiIgnore][FromClaim(Name = "clientId")]Guid storeId,
            [OpenApiIgnore][FromClaim(Name = "legacyStoreId")]int legacyStoreId,
            string orderId,
            CancellationToken cancellation)
        {
            try
            {
                // An id that is not a GUID gets the same 404 as an unknown order, so a bad format
                // and a missing order look the same to the caller.
                if (!Guid.TryParse(orderId, out var orderGuid)) return NotFound("Order does not exist.");

                // Both store ids come from claims, so an order from another store cannot be
                // fetched by guessing its id.
                var getOrderOutput = _orderService.Get(orderGuid, storeId, legacyStoreId, cancellation);
                // Mapping runs inside the try, so if it fails the request falls to the general
                // catch and returns a 500, not a 404.
                var getOrderViewModel = _mapper.Map<GetOrderViewModel>(getOrderOutput);

                return Ok(getOrderViewModel);
            }
            catch (OrderNotFoundException e)
            {
                // The logged orderId is the text exactly as the caller sent it.
                _loggingService.Error<OrderController>(e, "Error occurred while getting order with id {orderId}, {message}", orderId, e.Message);
                return NotFound("Order does not exist.");
            }
            catch (Exception e)
            {
                // Every other failure ends here, including an OperationCanceledException raised
                // through the cancellation token, and the caller gets a bare 500.
                _loggingService.Error<OrderController>(e, "Error happened while getting order with id {orderId}, {message}", orderId, e.Message);
                return InternalServerError();
            }
        }
    }
}
