/*
 * Serves authenticated HTTP endpoints that add, read, update and delete custom order properties on
 * a basket, for the store named by the caller's token claims. Each action first parses the route
 * and body identifiers into GUIDs and answers 404 or 400 itself when parsing fails, before the
 * order-property service is called. The service result then becomes a view model, and the mini
 * basket is mapped by the helper only when the views query list asks for it. Exceptions from the
 * service are logged and turned into status codes by each action's own catch blocks.
 */
namespace ZenvaLix.Headless.API.Controllers.V1
{
    using AutoMapper;
    using NSwag.Annotations;
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Threading;
    using System.Web.Http;
    using ZenvaLix.Extensions;
    using ZenvaLix.Headless.API.Infrastructure.Helpers;
    using ZenvaLix.Headless.API.Models.V1;
    using ZenvaLix.Headless.API.Models.V1.Request;
    using ZenvaLix.Headless.API.Models.V1.ViewModels;
    using ZenvaLix.Headless.Application.Exceptions;
    using ZenvaLix.Headless.Application.Services;
    using ZenvaLix.Headless.Authentication;
    using ZenvaLix.Headless.Common.Extensions;
    using ZenvaLix.Headless.Mvc.ModelBinders;
    using ZenvaLix.Headless.Mvc.ModelBinders.ClaimBinder;
    using AuthorizeAttribute = ZenvaLix.Headless.Authentication.AuthorizeAttribute;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Infrastructure.Logging;

    /// <summary>
    /// Action routes are appended to this prefix, so adding a property is POST
    /// api/v1/baskets/{basketId}/properties and deleting one is DELETE
    /// api/v1/baskets/{basketId}/properties/{propertyId}.
    /// </summary>
    [RoutePrefix("api/v1/baskets")]
    public class HeadlessBasketOrderPropertiesController: BaseController
    {
        private readonly ILoggingService _loggingService;
        private readonly IMapper _mapper;
        private readonly IMiniBasketHelper _miniBasketHelper;
        private readonly IOrderPropertyService _orderPropertyService;

        /// <summary>
        /// All four collaborators come from the global ObjectFactory container rather than
        /// constructor parameters, so the controller can be created with no arguments; anything
        /// that builds it, tests included, needs these services registered in that container first.
        /// </summary>
        public HeadlessBasketOrderPropertiesController()
        {
            _orderPropertyService = ObjectFactory.Instance.Resolve<IOrderPropertyService>();
            _mapper = ObjectFactory.Instance.Resolve<IMapper>();
            _loggingService = ObjectFactory.Instance.Resolve<ILoggingService>();
            _miniBasketHelper = ObjectFactory.Instance.Resolve<IMiniBasketHelper>();
        }

        /// <summary>
        /// Adds a basket-level property. The store comes from the clientId and legacyStoreId claims
        /// rather than from request data. Once the service returns, Success is set to true with no
        /// further check, so every failure reaches the caller through an early return or one of the
        /// mapped exceptions below.
        /// </summary>
        [HttpPost]
        [Route("{basketId}/properties")]
        [Authorize]
        [OpenApiOperation("addBasketOrderProperty", "Add a custom property to an order", 
            "If views=minibasket it will return the mini basket.")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(AddBasketPropertyViewModel), 
            Description = "If views=minibasket it will return the mini basket.")]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel), 
            Description = "A basket with the supplied basketId was not found on the current store.")]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel), 
            Description = "A priceGroup with the supplied priceGroupId was not found on the current store.")]
        [SwaggerResponse(HttpStatusCode.Conflict, typeof(void), 
            Description = "A property with the key already exists.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel), 
            Description = "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel), 
            Description = "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult AddBasketOrderProperty(
            [OpenApiIgnore][FromClaim(Name = "clientId")] Guid storeId,
            [OpenApiIgnore][FromClaim(Name = "legacyStoreId")] int legacyStoreId,
            [FromUri] string basketId,
            [FromUri] IList<View> views,
            [FromBody] AddBasketOrderPropertyRequest request,
            CancellationToken token)
        {
            try
            {
                // An unparseable basketId, for example "abc", gets the same 404 text as a
                // well-formed id that the service cannot find, so callers see a single "not found"
                // case.
                var guid = Guid.Empty;
                if (!Guid.TryParse(basketId, out guid))
                {
                    return NotFound("Basket does not exist.");
                }

                var priceGroupGuid = Guid.Empty;
                // A PriceGroupId that is not a GUID gets 400 with the same message used later when
                // the service cannot find the price group, so both cases look the same to the
                // caller.
                if (!Guid.TryParse(request.PriceGroupId, out priceGroupGuid))
                {
                    return BadRequest<string>("PriceGroup does not exist.");
                }

                // The blank check runs before parsing so a missing culture gets its own message;
                // any non-blank code goes on to TryParseCultureInfo, and a failure there gives the
                // "invalid" message instead.
                if (request.CultureCode.IsNullOrWhiteSpace())
                {
                    return BadRequest<string>("CultureCode cannot be null or empty.");
                }

                if (!request.CultureCode.TryParseCultureInfo(out var cultureInfo))
                {
                    return BadRequest<string>("CultureCode is invalid.");
                }

                // lineId is passed as null, so the property goes on the basket, not on a line.
                // Only this action parses the culture before calling the
                // service; delete and update pass the raw string.
                var output = _orderPropertyService.AddBasketOrderProperty(cultureInfo, request.Key, request.Value, guid, storeId, lineId: null, legacyStoreId, priceGroupGuid, token);

                // MiniBasket stays null unless the views list contains View.MiniBasket. Mapping
                // the basket happens inside the try, so an error while mapping falls into the
                // general catch.
                var response = new AddBasketPropertyViewModel
                {
                    Success = true,
                    MiniBasket = views.Contains(View.MiniBasket)
                        ? _miniBasketHelper.MapBasket(output.Basket)
                        : null
                };

                return Ok(response);
            }
            catch (OrderPropertyExistsException ex)
            {
                // C# requires these specific catches to come before the catch of Exception. A
                // duplicate key is logged with the raw basketId text and answered with an empty
                // 409 Conflict.
                _loggingService.Error<HeadlessBasketOrderPropertiesController>(ex, "There was a conflict creating new basket property on {basketId}, {message}", basketId, ex.Message);
                return Conflict();
            }
            catch (BasketNotFoundException ex)
            {
                _loggingService.Error<HeadlessBasketOrderPropertiesController>(ex, "Error occurred while getting basket with id {basketId}, {message}", basketId, ex.Message);
                return NotFound("Basket does not exist.");
            }
            catch (PriceGroupNotFoundException ex)
            {
                // The log records the PriceGroupId text the caller sent, not a parsed GUID. The
                // response is 400, the same one given when parsing fails.
                _loggingService.Error<HeadlessBasketOrderPropertiesController>(ex, "Error occurred while getting price group with id {priceGroupId}, {message}", request.PriceGroupId, ex.Message);
                return BadRequest<string>("PriceGroup does not exist.");
            }
            catch (Exception ex)
            {
                // Any other exception becomes a bare 500 with no body detail, so the logged
                // message is the only record of the cause.
                _loggingService.Error<HeadlessBasketOrderPropertiesController>(ex, "Error creating new property on basket with id {basketId}, {message}", basketId, ex.Message);
                return InternalServerError();
            }
        }

        /// <summary>
        /// basketId and propertyId carry no FromUri attribute but are simple types matching the
        /// route template segments, so they bind from the URL. The body is still read for the price
        /// group and culture, which means this DELETE expects a request body. Success is copied
        /// from output.Success, so a 200 can carry Success false.
        /// </summary>
        [HttpDelete]
        [Route("{basketId}/properties/{propertyId}")]
        [Authorize]
        [OpenApiOperation("deleteBasketOrderProperty", "Delete Basket Order Property",
            "Deletes the property for a given basket.")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(DeleteBasketOrderPropertyViewModel))]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel),
            Description = "A basket with the supplied basketId was not found on the current store.")]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel),
            Description = "A priceGroup with the supplied priceGroupId was not found on the current store.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel),
            Description = "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel),
            Description = "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult DeleteBasketOrderProperty(
            [OpenApiIgnore][FromClaim(Name = "clientId")] Guid storeId,
            [OpenApiIgnore][FromClaim(Name = "legacyStoreId")] int legacyStoreId,
            string basketId,
            string propertyId,
            [FromUri] IList<View> views,
            [FromBody] DeleteBasketOrderPropertyRequest request,
            CancellationToken token)
        {
            try
            {
                var guid = Guid.Empty;
                if (!Guid.TryParse(basketId, out guid))
                {
                    return NotFound("Basket does not exist.");
                }
                // An unparseable propertyId answers 404 with the same text update uses. This check
                // runs after the basket id check, so a request with both ids malformed reports the
                // basket.
                var orderPropertyGuid = Guid.Empty;
                if (!Guid.TryParse(propertyId, out orderPropertyGuid))
                {
                    return NotFound("Property does not exist for this basket.");
                }

                var priceGroupGuid = Guid.Empty;
                if (!Guid.TryParse(request.PriceGroupId, out priceGroupGuid))
                {
                    return BadRequest<string>("PriceGroup does not exist.");
                }

                // The argument order differs from add: the property GUID comes after legacyStoreId
                // and before the price group GUID, and there is no key or value.
                var output = _orderPropertyService.DeleteBasketOrderProperty(request.CultureCode, guid, storeId, 
                    lineId: null, legacyStoreId, orderPropertyGuid, priceGroupGuid, token);

                var response = new DeleteBasketOrderPropertyViewModel
                {
                    Success = output.Success,
                    MiniBasket = views.Contains(View.MiniBasket)
                        ? _miniBasketHelper.MapBasket(output.Basket)
                        : null
                };
                return Ok(response);
            }
            catch (BasketNotFoundException ex)
            {
                // Basket lookups that fail inside the service give the same 404 as an unparseable
                // basketId.
                _loggingService.Error<HeadlessBasketOrderPropertiesController>(ex, "Error occurred while getting basket with id {basketId}, {message}", basketId, ex.Message);
                return NotFound("Basket does not exist.");
            }
            catch (PriceGroupNotFoundException ex)
            {
                _loggingService.Error<HeadlessBasketOrderPropertiesController>(ex, "Error occurred while getting price group with id {priceGroupId}, {message}", request.PriceGroupId, ex.Message);
                return BadRequest<string>("PriceGroup does not exist.");
            }
            catch (Exception ex)
            {
                // Every other exception becomes a bare 500 after logging.
                _loggingService.Error<HeadlessBasketOrderPropertiesController>(ex, "Error happened while deleting order property of basket with id {basketId}, {message}", basketId, ex.Message);
                return InternalServerError();
            }
        }

        /// <summary>
        /// Reading properties needs only the basket id and the claims. No price group, culture or
        /// views are involved, and the whole service output goes through AutoMapper instead of the
        /// mini basket helper.
        /// </summary>
        [HttpGet]
        [Route("{basketId}/properties")]
        [Authorize]
        [OpenApiOperation("getBasketOrderProperties", "Get Basket Order Properties", 
            "Returns the order properties for a given basket.")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(CustomPropertiesViewModel), 
            Description = "The custom properties for a given basket.")]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel), 
            Description = "A basket with the supplied basketId was not found on the current store.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel), 
            Description = "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel),
            Description = "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult GetBasketOrderProperties(
            [OpenApiIgnore][FromClaim(Name = "clientId")] Guid storeId,
            [OpenApiIgnore][FromClaim(Name = "legacyStoreId")] int legacyStoreId,
            [FromUri] string basketId,
            CancellationToken token)
        {
            try
            {
                var guid = Guid.Empty;
                if (!Guid.TryParse(basketId, out guid))
                {
                    return NotFound("Basket does not exist.");
                }

                var output = _orderPropertyService.GetBasketOrderProperties(guid, storeId, lineId: null, legacyStoreId, token);
                // Which fields of the service output reach CustomPropertiesViewModel depends on
                // the registered AutoMapper configuration; a missing map surfaces as an exception
                // and therefore a 500.
                var customPropertiesViewModel = _mapper.Map<CustomPropertiesViewModel>(output);

                return Ok(customPropertiesViewModel);

            }
            catch (BasketNotFoundException ex)
            {
                _loggingService.Error<HeadlessBasketOrderPropertiesController>(ex, "Error occurred while getting basket with id {basketId}, {message}", basketId, ex.Message);
                return NotFound("Basket does not exist.");
            }
            catch (Exception ex)
            {
                _loggingService.Error<HeadlessBasketOrderPropertiesController>(ex, "Error getting properties for basket with id {basketId}, {message}", basketId, ex.Message);
                return InternalServerError();
            }
        }

        /// <summary>
        /// Updates only the value of an existing property; the key is not sent. Unlike delete, this
        /// action catches OrderPropertyNotFoundException, so a well-formed but unknown propertyId
        /// also gives 404 with the same text as an unparseable one.
        /// </summary>
        [HttpPatch]
        [Route("{basketId}/properties/{propertyId}")]
        [Authorize]
        [OpenApiOperation("updateBasketOrderProperty", "Update Basket Order Property",
            "Updates the property for a given basket.")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(UpdateBasketOrderPropertyViewModel))]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel),
            Description = "A basket with the supplied basketId was not found on the current store.")]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel),
            Description = "A priceGroup with the supplied priceGroupId was not found on the current store.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel),
            Description = "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel),
            Description = "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult UpdateBasketOrderProperty(
            [OpenApiIgnore][FromClaim(Name = "clientId")] Guid storeId,
            [OpenApiIgnore][FromClaim(Name = "legacyStoreId")] int legacyStoreId,
            string basketId,
            string propertyId,
            [FromUri] IList<View> views,
            [FromBody] UpdateBasketOrderPropertyRequest request,
            CancellationToken token)
        {
            try
            {
                var guid = Guid.Empty;
                if (!Guid.TryParse(basketId, out guid))
                {
                    return NotFound("Basket does not exist.");
                }
                var orderPropertyGuid = Guid.Empty;
                if (!Guid.TryParse(propertyId, out orderPropertyGuid))
                {
                    return NotFound("Property does not exist for this basket.");
                }
                var priceGroupGuid = Guid.Empty;
                if (!Guid.TryParse(request.PriceGroupId, out priceGroupGuid))
                {
                    return BadRequest<string>("PriceGroup does not exist.");
                }

                // request.Value goes to the service together with the culture string, and the call
                // uses the same id order as delete.
                var output = _orderPropertyService.UpdateBasketOrderProperty(request.CultureCode, request.Value, guid, storeId, 
                    lineId: null, legacyStoreId, orderPropertyGuid, priceGroupGuid, token);

                var response = new UpdateBasketOrderPropertyViewModel
                {
                    Success = output.Success,
                    MiniBasket = views.Contains(View.MiniBasket)
                        ? _miniBasketHelper.MapBasket(output.Basket)
                        : null
                };
                return Ok(response);

            }
            catch (BasketNotFoundException ex)
            {
                _loggingService.Error<HeadlessBasketOrderPropertiesController>(ex, "Error occurred while getting basket with id {basketId}, {message}", basketId, ex.Message);
                return NotFound("Basket does not exist.");
            }
            catch (OrderPropertyNotFoundException ex)
            {
                // The placeholders fill in order: propertyId goes to {propertyId}, then basketId,
                // then the exception message.
                _loggingService.Error<HeadlessBasketOrderPropertiesController>(ex, "Error occurred while getting order property with id {propertyId} for basket with id {basketId}, {message}", propertyId, basketId, ex.Message);
                return NotFound("Property does not exist for this basket.");
            }
            catch (PriceGroupNotFoundException ex)
            {
                _loggingService.Error<HeadlessBasketOrderPropertiesController>(ex, "Error occurred while getting price group with id {priceGroupId}, {message}", request.PriceGroupId, ex.Message);
                return BadRequest<string>("PriceGroup does not exist.");
            }
            catch (Exception ex)
            {
                // Any other failure, including an error while mapping the mini basket, becomes a
                // bare 500.
                _loggingService.Error<HeadlessBasketOrderPropertiesController>(ex, "Error happened while updating order property for basket with id {basketId}, {message}", basketId, ex.Message);
                return InternalServerError();
            }
        }
    }
}
