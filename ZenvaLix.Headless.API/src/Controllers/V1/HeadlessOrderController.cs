/*
 * Serves a single order read for an authenticated caller. The constructor pulls the order service,
 * mapper and logger from the shared object factory. The action parses the route id and asks the
 * order service for the matching order, passing both of the caller's store claims. It then maps
 * the result to a view model. Failures are logged and turned into 404 or 500 responses.
 */
using System;
using System.Net;
using System.Threading;
using System.Web.Http;
using AutoMapper;
using NSwag.Annotations;
using ZenvaLix.Headless.Annotations;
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
    /// <summary>
    /// Order lookup is scoped to the authenticated store, using both the clientId and legacyStoreId
    /// claims.
    /// </summary>
    [RoutePrefix("api/v1/orders")]
    public class HeadlessOrderController : BaseController
    {
        /// <summary>
        /// Turns the order service's result into the GetOrderViewModel sent back to the caller; set
        /// once in the constructor.
        /// </summary>
        private readonly IMapper _mapper;
        private readonly APILoggingService _loggingService;
        private readonly IOrderService _orderService;

        /// <summary>
        /// All three dependencies are resolved here through ObjectFactory, so the controller takes
        /// no constructor arguments.
        /// </summary>
        public HeadlessOrderController()
        {
            _orderService = ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<IOrderService>();
            _mapper = ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<IMapper>();
            _loggingService = ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<APILoggingService>();
        }

        /// <summary>
        /// storeId and legacyStoreId are bound from claims of the authenticated token and hidden
        /// from the OpenAPI document, so callers supply only orderId in the route.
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
            [OpenApiIgnore, ClaimBinder.FromClaim(Name = "clientId")]
            Guid storeId,
            [OpenApiIgnore, ClaimBinder.FromClaim(Name = "legacyStoreId")]
            int legacyStoreId,
            string orderId,
            CancellationToken cancellation)
        {
            // Exceptions are caught from most specific to most general: OrderNotFoundException
            // gives 404, anything else gives 500.
            try
            {
                // An id that does not parse as a Guid is answered as 404, the same response as an
                // unknown order, so malformed and missing ids look identical.
                if (!Guid.TryParse(orderId, out var parsedOrderId))
                {
                    return NotFound("Order does not exist.");
                }

                // Both store ids are passed so the service can scope the order to the caller's
                // store.
                var input = _orderService.Get(parsedOrderId, storeId, legacyStoreId, cancellation);
                // Mapping runs inside the try block, so a mapping failure is also reported as a
                // 500.
                var result = _mapper.Map<GetOrderViewModel>(input);
                return Ok(result);
            }
            catch (OrderNotFoundException e)
            {
                // An unknown order is logged at error level with the raw route id, then answered
                // with the same 404 text as an unparseable id.
                _loggingService.Error<HeadlessOrderController>(e,
                    "Error occurred while getting order with id {orderId}, {message}",
                    orderId, e.Message);
                return NotFound("Order does not exist.");
            }
            catch (Exception e)
            {
                // The exception detail is only logged; the caller gets a bare 500 with no error
                // text.
                _loggingService.Error<HeadlessOrderController>(e,
                    "Error happened while getting order with id {orderId}, {message}",
                    orderId, e.Message);
                return InternalServerError();
            }
        }
    }
}
