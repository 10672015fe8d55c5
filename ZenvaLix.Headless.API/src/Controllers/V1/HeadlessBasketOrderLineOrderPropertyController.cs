/*
 * Exposes HTTP endpoints under api/v1/baskets that add, list, update and delete custom properties
 * on one order line of a basket. Each action reads the store identifiers from the caller's claims
 * and parses the route and body ids into Guids, answering early when one does not parse. It then
 * makes one call to the order property service and turns that result into a response. Add, update
 * and delete can also attach a mini basket when the views list contains MiniBasket. Known domain
 * exceptions become 404, 400 or 409 responses, and anything else is logged and returned as a 500.
 */
using AutoMapper;
using NSwag.Annotations;
using ZenvaLix.Headless.API.Infrastructure.Helpers;
using ZenvaLix.Headless.API.Models.V1;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.API.Models.V1.ViewModels;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Authentication;
using ZenvaLix.Headless.Common.Extensions;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Headless.Mvc.ModelBinders;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Threading;
using System.Web.Http;
using ZenvaLix.Extensions;
using ZenvaLix.Headless.Mvc.ModelBinders.ClaimBinder;
using AuthorizeAttribute = ZenvaLix.Headless.Authentication.AuthorizeAttribute;

namespace ZenvaLix.Headless.API.Controllers.V1 {
    /// <summary>
    /// Every action route below is relative to this prefix, so the add route resolves to
    /// api/v1/baskets/{basketId}/lines/{lineId}/properties.
    /// </summary>
    [RoutePrefix("api/v1/baskets")]
    public class HeadlessBasketOrderLineOrderPropertyController: BaseController {
        /// <summary>
        /// Does all reading and writing of order line properties; every action makes exactly one
        /// call on it.
        /// </summary>
        private readonly IOrderPropertyService _orderPropertyService;
        /// <summary>
        /// Used only by the list action, to project the service output onto
        /// CustomPropertiesViewModel.
        /// </summary>
        private readonly IMapper _mapper;
        private readonly ILoggingService _loggingService;
        /// <summary>
        /// Builds the optional mini basket from the basket object that add, update and delete get
        /// back from the service.
        /// </summary>
        private readonly IMiniBasketHelper _miniBasketHelper;

        /// <summary>
        /// The controller has no constructor parameters, so its collaborators come from the
        /// ObjectFactory container each time an instance is created.
        /// </summary>
        public HeadlessBasketOrderLineOrderPropertyController() {
            _orderPropertyService = ObjectFactory.Instance.Resolve<IOrderPropertyService>();
            _mapper = ObjectFactory.Instance.Resolve<IMapper>();
            _loggingService = ObjectFactory.Instance.Resolve<ILoggingService>();
            _miniBasketHelper = ObjectFactory.Instance.Resolve<IMiniBasketHelper>();
        }

        
        /// <summary>
        /// Adds a custom property to a basket order line. For a generic basket property use the HeadlessBasketPropertiesController
        /// </summary>
        [HttpPost]
        [Authorize]
        [SwaggerResponse(HttpStatusCode.OK, typeof(AddBasketPropertyViewModel), Description = "If views=minibasket it will return the mini basket.")]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel), Description = "A basket with the supplied basketId was not found on the current store.")]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel), Description = "A priceGroup with the supplied priceGroupId was not found on the current store.")]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel), Description = "An order line with the supplied lineId was not found.")]
        [SwaggerResponse(HttpStatusCode.Conflict, typeof(void), Description = "A property with the key already exists.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel), Description = "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel), Description = "The authentication token does not have access to this endpoint.")]
        [Route("{basketId}/lines/{lineId}/properties")]
        [OpenApiOperation("addBasketOrderLineOrderProperty", "Add a custom property to a basket order line", "If views=minibasket it will return the mini basket.")]
        public IHttpActionResult AddBasketOrderLineOrderProperty(
            [OpenApiIgnore] [FromClaim(Name = "clientId")] Guid storeId,
            [OpenApiIgnore] [FromClaim(Name = "legacyStoreId")] int legacyStoreId,
            [FromUri] string basketId,
            [FromUri] string lineId,
            [FromUri] IList<View> views,
            [FromBody] AddBasketOrderPropertyRequest request,
            CancellationToken token
        ) {
            // The early returns inside the try produce client errors without any logging, while
            // exceptions from the service fall through to the typed catches below.
            try {
                Guid parsedBasketId;
                // A malformed id is reported as a missing basket rather than a bad request:
                // basketId "abc" fails TryParse and returns 404 "Basket does not exist." before
                // any other input is examined.
                if(!Guid.TryParse(basketId, out parsedBasketId)) {
                    return NotFound("Basket does not exist.");
                }
                
                Guid parsedPriceGroupId;
                // The price group id comes from the body, unlike the other ids. A value that does
                // not parse gives a 400, the same answer as a well-formed id that the service
                // cannot find. A request with no body leaves request null, so this dereference
                // throws inside the try and ends in the general catch as a 500.
                if(!Guid.TryParse(request.PriceGroupId, out parsedPriceGroupId)) {
                    return BadRequest<string>("PriceGroup does not exist.");
                }

                Guid parsedOrderlineGuid;
                // Checked after the price group, so a request with both a bad price group and a
                // bad line id gets the 400 rather than the 404.
                if(!Guid.TryParse(lineId, out parsedOrderlineGuid)) {
                    return NotFound("Orderline does not exist for this basket.");
                }


                // Only the add action requires a culture. A null, empty or whitespace-only
                // CultureCode is rejected here, before the parsing step.
                if(request.CultureCode.IsNullOrWhiteSpace()) {
                    return BadRequest<string>("CultureCode cannot be null or empty.");
                }

                CultureInfo parsedCultureInfo;
                // A non-blank code that TryParseCultureInfo rejects gets its own 400 message, so
                // the caller can tell a missing culture from an invalid one.
                if(!request.CultureCode.TryParseCultureInfo(out parsedCultureInfo)) {
                    return BadRequest<string>("CultureCode is invalid.");
                }


                // Key and Value are passed through unchecked, so any rule about duplicates or
                // empty keys is enforced inside the service. A duplicate key shows up as the
                // OrderPropertyExistsException handled below.
                var addBasketOrderLineItemOutput = _orderPropertyService.AddBasketOrderProperty(
                    parsedCultureInfo,
                    request.Key,
                    request.Value,
                    parsedBasketId,
                    storeId,
                    parsedOrderlineGuid,
                    legacyStoreId,
                    parsedPriceGroupId,
                    token
                );

                // Success is fixed to true because reaching this line means the service returned
                // without throwing. The mini basket is mapped only when MiniBasket is among the
                // requested views and is left null otherwise.
                var addPropertyViewModel = new AddBasketPropertyViewModel {
                    Success = true,
                    MiniBasket = views.Contains(View.MiniBasket) ? _miniBasketHelper.MapBasket(addBasketOrderLineItemOutput.Basket) : null
                };

                return Ok(addPropertyViewModel);
            } catch(OrderPropertyExistsException propertyExistsException) {
                _loggingService.Error<HeadlessBasketOrderPropertiesController>(propertyExistsException, "There was a conflict creating new basket property on {basketId}, {message}", basketId, propertyExistsException.Message);
                return Conflict();
            } catch(BasketNotFoundException basketNotFoundException) {
                _loggingService.Error<HeadlessBasketOrderPropertiesController>(basketNotFoundException, "Error occurred while getting basket with id {basketId}, {message}", basketId, basketNotFoundException.Message);
                return NotFound("Basket does not exist.");
            } catch(PriceGroupNotFoundException priceGroupNotFoundException) {
                // Logged with the raw PriceGroupId from the body. A parsable but unknown price
                // group gets the same 400 text as an unparsable one.
                _loggingService.Error<HeadlessBasketOrderPropertiesController>(priceGroupNotFoundException, "Error occurred while getting price group with id {priceGroupId}, {message}", request.PriceGroupId, priceGroupNotFoundException.Message);
                return BadRequest<string>("PriceGroup does not exist.");
            } catch(OrderLineNotFoundException orderLineNotFoundException) {
                _loggingService.Error<HeadlessBasketOrderPropertiesController>(orderLineNotFoundException, "Error occurred while getting order line with id {lineId}, {message}", lineId, orderLineNotFoundException.Message);
                // Uses the same text as the parse failure above, so the client cannot tell a
                // malformed line id from an unknown one.
                return NotFound("Orderline does not exist for this basket.");
            }catch(Exception exception) {
                _loggingService.Error<HeadlessBasketOrderPropertiesController>(exception, "Error creating new property on basket with id {basketId}, {message}", basketId, exception.Message);
                return InternalServerError();
            }
        }
        
        

        /// <summary>
        /// Returns the order line properties for a given basket.
        /// </summary>
        [HttpGet]
        [Authorize]
        [SwaggerResponse(HttpStatusCode.OK, typeof(CustomPropertiesViewModel), Description = "The custom properties for a given baskets' order line.")]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel), Description = "A basket with the supplied basketId was not found on the current store.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel), Description = "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel), Description = "The authentication token does not have access to this endpoint.")]
        [Route("{basketId}/lines/{lineId}/properties")]
        [OpenApiOperation("getBasketOrderLineOrderProperties", "Get Basket Order Line Order Properties", "Returns the order line properties for a given basket.")]
        public IHttpActionResult GetBasketOrderLineOrderProperties(
            [OpenApiIgnore] [FromClaim(Name = "clientId")] Guid storeId,
            [OpenApiIgnore] [FromClaim(Name = "legacyStoreId")] int legacyStoreId,
            string basketId,
            string lineId,
            CancellationToken token
        ) {
            // This read has no request body, so only the basket and line ids need checking. Both
            // are answered with 404 when they do not parse.
            try {
                Guid parsedBasketId;
                if(!Guid.TryParse(basketId, out parsedBasketId)) {
                    return NotFound("Basket does not exist.");
                }

                Guid parsedOrderlineGuid;
                if(!Guid.TryParse(lineId, out parsedOrderlineGuid)) {
                    return NotFound("Orderline does not exist for this basket.");
                }

                // Both store identifiers from the token are passed along with the parsed ids.
                var getOrderLinePropertiesOutput = _orderPropertyService.GetBasketOrderProperties(parsedBasketId, storeId, parsedOrderlineGuid, legacyStoreId, token);
                // AutoMapper performs the projection here, unlike the write actions, which build
                // their view models by hand.
                var customPropertiesViewModel = _mapper.Map<CustomPropertiesViewModel>(getOrderLinePropertiesOutput);

                return Ok(customPropertiesViewModel);
            } catch(BasketNotFoundException basketNotFoundException) {
                _loggingService.Error<HeadlessBasketOrderLineOrderPropertyController>(basketNotFoundException, "Error occurred while getting basket with id {basketId}, {message}", basketId, basketNotFoundException.Message);
                return NotFound("Basket does not exist.");
            } catch(OrderLineNotFoundException orderLineNotFoundException) {
                _loggingService.Error<HeadlessBasketOrderLineOrderPropertyController>(orderLineNotFoundException, "Error occurred while getting the orderline with id {lineId}, {message}", lineId, orderLineNotFoundException.Message);
                // This 404 text differs from the one used when the line id fails to parse, so the
                // two cases can be told apart by message.
                return NotFound("OrderLine does not exist");
            } catch(Exception exception) {
                _loggingService.Error<HeadlessBasketOrderLineOrderPropertyController>(exception, "Error happened while getting order properties for order line {lineId} of basket with id {basketId}, {message}", lineId, basketId, exception.Message);
                return InternalServerError();
            }
        }
        
        
        
        
        /// <summary>
        /// Updates the order line property for a given basket.
        /// </summary>
        [HttpPatch]
        [Authorize]
        [SwaggerResponse(HttpStatusCode.OK, typeof(UpdateBasketOrderPropertyViewModel))]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel), Description = "A basket with the supplied basketId was not found on the current store.")]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel), Description = "A basket order line property with the supplied propertyId was not found.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel), Description = "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel), Description = "The authentication token does not have access to this endpoint.")]
        [Route("{basketId}/lines/{lineId}/properties/{propertyId}")]
        [OpenApiOperation("updateBasketOrderLineOrderProperty", "Update Basket Order Line Order Property", "Updates the order line property for a given basket.")]
        public IHttpActionResult UpdateBasketOrderLineOrderProperty(
            [OpenApiIgnore] [FromClaim(Name = "clientId")] Guid storeId,
            [OpenApiIgnore] [FromClaim(Name = "legacyStoreId")] int legacyStoreId,
            string basketId,
            string lineId,
            string propertyId,
            [FromUri] IList<View> views,
            [FromBody] UpdateBasketOrderPropertyRequest request,
            CancellationToken token
        ) {
            // Checks run in the order basket, line, property, price group. The first id that fails
            // decides the response, and the first three fail with 404.
            try {
                Guid parsedBasketId;
                if(!Guid.TryParse(basketId, out parsedBasketId)) {
                    return NotFound("Basket does not exist.");
                }

                Guid parsedOrderlineGuid;
                if(!Guid.TryParse(lineId, out parsedOrderlineGuid)) {
                    return NotFound("OrderLine does not exist");
                }

                Guid parsedPropertyGuid;
                if(!Guid.TryParse(propertyId, out parsedPropertyGuid)) {
                    // A propertyId that does not parse is treated like a property that does not
                    // exist.
                    return NotFound("Property does not exist for this basket.");
                }

                Guid parsedPriceGroupId;
                // The body's PriceGroupId is read only after the route ids pass. A missing body
                // therefore still gets a 404 for a bad route id and a 500 only when the route ids
                // are valid.
                if(!Guid.TryParse(request.PriceGroupId, out parsedPriceGroupId)) {
                    return BadRequest<string>("PriceGroup does not exist.");
                }

                // Unlike the add action, CultureCode goes to the service as the raw string without
                // a blank or parse check here, so its handling is left to the service.
                var updateBasketOrderPropertyOutput = _orderPropertyService.UpdateBasketOrderProperty(
                    request.CultureCode,
                    request.Value,
                    parsedBasketId,
                    storeId,
                    parsedOrderlineGuid,
                    legacyStoreId,
                    parsedPropertyGuid,
                    parsedPriceGroupId,
                    token
                );

                // Success is copied from the service output, so an update that returns normally
                // can still report false. The mini basket is built from the same output.
                var updateBasketOrderPropertyViewModel = new UpdateBasketOrderPropertyViewModel() {
                    Success = updateBasketOrderPropertyOutput.Success,
                    MiniBasket = views.Contains(View.MiniBasket) ? _miniBasketHelper.MapBasket(updateBasketOrderPropertyOutput.Basket) : null
                };

                return Ok(updateBasketOrderPropertyViewModel);
            } catch(BasketNotFoundException basketNotFoundException) {
                _loggingService.Error<HeadlessBasketOrderLineOrderPropertyController>(basketNotFoundException, "Error occurred while getting basket with id {basketId}, {message}", basketId, basketNotFoundException.Message);
                return NotFound("Basket does not exist.");
            } catch(OrderLineNotFoundException orderLineNotFoundException) {
                _loggingService.Error<HeadlessBasketOrderLineOrderPropertyController>(orderLineNotFoundException, "Error occurred while getting the orderline with id {lineId}, {message}", lineId, orderLineNotFoundException.Message);
                return NotFound("OrderLine does not exist");
            } catch(OrderPropertyNotFoundException orderPropertyNotFoundException) {
                // The property id is caught as its own exception and logged with both the property
                // and basket ids before returning 404.
                _loggingService.Error<HeadlessBasketOrderLineOrderPropertyController>(orderPropertyNotFoundException, "Error occurred while getting order property with id {propertyId} for basket with id {basketId}, {message}", propertyId, basketId, orderPropertyNotFoundException.Message);
                return NotFound("Property does not exist for this basket.");
            } catch(PriceGroupNotFoundException priceGroupNotFoundException) {
                _loggingService.Error<HeadlessBasketOrderLineOrderPropertyController>(priceGroupNotFoundException, "Error occurred while getting price group with id {priceGroupId}, {message}", request.PriceGroupId, priceGroupNotFoundException.Message);
                return BadRequest<string>("PriceGroup does not exist.");
            } catch(Exception exception) {
                // This is the catch-all for the update action, including the null-request case.
                // Only the line and basket ids go into the log.
                _loggingService.Error<HeadlessBasketOrderLineOrderPropertyController>(exception, "Error happened while updating order property for order line {lineId} of basket with id {basketId}, {message}", lineId, basketId, exception.Message);
                return InternalServerError();
            }
        }

        
        
        /// <summary>
        /// Deletes the order line property for a given basket.
        /// </summary>
        [HttpDelete]
        [Authorize]
        [SwaggerResponse(HttpStatusCode.OK, typeof(DeleteBasketOrderPropertyViewModel))]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel), Description = "A basket with the supplied basketId was not found on the current store.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel), Description = "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel), Description = "The authentication token does not have access to this endpoint.")]
        [Route("{basketId}/lines/{lineId}/properties/{propertyId}")]
        [OpenApiOperation("deleteBasketOrderLineOrderProperty",  "Delete Basket Order Line Order Property", "Deletes the order line property for a given basket.")]
        public IHttpActionResult DeleteBasketOrderLineOrderProperty(
            [OpenApiIgnore] [FromClaim(Name = "clientId")] Guid storeId,
            [OpenApiIgnore] [FromClaim(Name = "legacyStoreId")] int legacyStoreId,
            string basketId,
            string lineId,
            string propertyId,
            [FromUri] IList<View> views,
            [FromBody] DeleteBasketOrderPropertyRequest request,
            CancellationToken token
        ) {
            // The delete action has the same guard order as update: basket, line, property, then
            // price group.
            try {
                Guid parsedBasketId;
                if(!Guid.TryParse(basketId, out parsedBasketId)) {
                    return NotFound("Basket does not exist.");
                }
                
                Guid parsedOrderlineGuid;
                if(!Guid.TryParse(lineId, out parsedOrderlineGuid)) {
                    return NotFound("Orderline does not exist for this basket.");
                }
                
                Guid parsedPropertyGuid;
                if(!Guid.TryParse(propertyId, out parsedPropertyGuid)) {
                    return NotFound("Property does not exist for this basket.");
                }
                
                Guid parsedPriceGroupId;
                // Deleting still requires a parsable price group id in the body. Without one the
                // request stops here with 400 and nothing is deleted.
                if(!Guid.TryParse(request.PriceGroupId, out parsedPriceGroupId)) {
                    return BadRequest<string>("PriceGroup does not exist.");
                }

                // No property value is sent. The culture code is again passed through as the raw
                // string.
                var deleteBasketOrderPropertyOutput = _orderPropertyService.DeleteBasketOrderProperty(
                    request.CultureCode,
                    parsedBasketId,
                    storeId,
                    parsedOrderlineGuid,
                    legacyStoreId,
                    parsedPropertyGuid,
                    parsedPriceGroupId,
                    token
                );

                // Built the same way as the update response: Success comes from the service and
                // the mini basket is attached only when MiniBasket is in views.
                var deleteBasketOrderPropertyViewModel = new DeleteBasketOrderPropertyViewModel() {
                    Success = deleteBasketOrderPropertyOutput.Success,
                    MiniBasket = views.Contains(View.MiniBasket) ? _miniBasketHelper.MapBasket(deleteBasketOrderPropertyOutput.Basket) : null
                };

                return Ok(deleteBasketOrderPropertyViewModel);
            } catch(BasketNotFoundException basketNotFoundException) {
                _loggingService.Error<HeadlessBasketOrderLineOrderPropertyController>(basketNotFoundException, "Error occurred while getting basket with id {basketId}, {message}", basketId, basketNotFoundException.Message);
                return NotFound("Basket does not exist.");
            } catch(PriceGroupNotFoundException priceGroupNotFoundException) {
                // As in the other actions, a price group the service cannot find is answered with
                // 400, not 404.
                _loggingService.Error<HeadlessBasketOrderLineOrderPropertyController>(priceGroupNotFoundException, "Error occurred while getting price group with id {priceGroupId}, {message}", request.PriceGroupId, priceGroupNotFoundException.Message);
                return BadRequest<string>("PriceGroup does not exist.");
            } catch(Exception ex) {
                // Only the basket and price group exceptions have their own handlers in this
                // action. Every other exception from the service is logged here and returned as a
                // 500.
                _loggingService.Error<HeadlessBasketOrderLineOrderPropertyController>(ex, "Error happened while deleting order property for order line {lineId} of basket with id {basketId}, {message}", lineId, basketId, ex.Message);
                return InternalServerError();
            }
        }
    }
}
