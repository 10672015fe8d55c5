/*
 * Serves the version-one basket endpoints of the headless API on ASP.NET Web API: creating and
 * reading baskets, adding, updating and deleting order lines, setting billing and shipping
 * addresses, and applying or removing promotion codes. Most actions take the route's basket id as
 * a string and parse it into a Guid. The store Guid and legacy store number come from the caller's
 * token claims. After existence checks, each action builds an input object and passes it to a
 * service or pipeline. Known domain exceptions become 404 or 400 responses with fixed texts, and
 * other failures are logged and mostly returned as 500. Actions that take a views list include a
 * mini-basket only when that list contains View.MiniBasket.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.Http;
using AutoMapper;
using FluentValidation.Validators;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Headless.API.Infrastructure.Helpers;
using ZenvaLix.Headless.API.Models.V1;
using ZenvaLix.Headless.API.Models.V1.Request;
using ZenvaLix.Headless.API.Models.V1.ViewModels;
using ZenvaLix.Headless.Application;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Application.Services.Pipelines;
using ZenvaLix.Headless.Authentication;
using ZenvaLix.Headless.Common.Extensions;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Headless.Mvc.ModelBinders;
using NSwag.Annotations;
using AuthorizeAttribute = ZenvaLix.Headless.Authentication.AuthorizeAttribute;
using ClaimBinder = ZenvaLix.Headless.Mvc.ModelBinders.ClaimBinder;

namespace ZenvaLix.Headless.API.Controllers.V1
{
    /// <summary>
    /// Every Route below is relative to this prefix. "{basketId}/lines" answers at
    /// api/v1/baskets/{basketId}/lines, and the empty route of CreateBasket answers at
    /// api/v1/baskets itself.
    /// </summary>
    [RoutePrefix("api/v1/baskets")]
    public class HeadlessBasketController : BaseController
    {
        /// <summary>
        /// The constructor sets these fields once, and the actions only read them. The address
        /// service is used only by the billing and shipping actions.
        /// </summary>
        private readonly IAddressService _addressService;
        /// <summary>
        /// Used only by AddToBasket. Its output supplies both the Success flag and the basket for
        /// the mini-basket.
        /// </summary>
        private readonly IAddToBasketPipeline _addToBasketPipeline;
        /// <summary>
        /// Reads the "scope" claim of the current token. AddToBasket and UpdateOrderLine use it to
        /// decide whether a caller may set custom prices or VAT rates.
        /// </summary>
        private readonly IAuthorizer _authorizer;
        /// <summary>
        /// Used for basket existence checks, for reading a basket and for promotion codes. Each
        /// call passes the basket Guid together with both store identifiers from the token.
        /// </summary>
        private readonly IBasketService _basketService;
        /// <summary>
        /// Used only by CreateBasket.
        /// </summary>
        private readonly ICreateNewBasketPipeline _createNewBasketPipeline;
        /// <summary>
        /// Used only by CreateBasket, which checks a currency code against the store from the
        /// token.
        /// </summary>
        private readonly ICurrencyService _currencyService;
        /// <summary>
        /// Used only by DeleteOrderLine.
        /// </summary>
        private readonly IDeleteOrderLinePipeline _deleteOrderLinePipeline;
        private readonly ILoggingService _loggingService;
        /// <summary>
        /// Used by the address actions, GetBasket and AddToBasket. In those actions it builds
        /// service inputs from request bodies and turns basket output into the GetBasket response.
        /// </summary>
        private readonly IMapper _mapper;
        /// <summary>
        /// Builds the optional mini-basket from the basket returned by a service or pipeline. It is
        /// called only when the caller asked for View.MiniBasket.
        /// </summary>
        private readonly IMiniBasketHelper _miniBasketHelper;
        private readonly IPriceGroupService _priceGroupService;
        /// <summary>
        /// Used only by AddToBasket to check that the SKU and variant SKU exist.
        /// </summary>
        private readonly IProductService _productService;
        /// <summary>
        /// Used only by CreateBasket to check the store Guid taken from the token.
        /// </summary>
        private readonly IStoreService _storeService;
        /// <summary>
        /// Used only by UpdateOrderLine.
        /// </summary>
        private readonly IUpdateOrderLinePipeline _updateOrderLinePipeline;

        /// <summary>
        /// The constructor has no parameters, so every dependency is resolved from the
        /// ObjectFactory container here instead of being injected. The resolves do not depend on
        /// one another, so their order can change freely.
        /// </summary>
        public HeadlessBasketController()
        {
            _authorizer = ObjectFactory.Instance.Resolve<IAuthorizer>();
            _basketService = ObjectFactory.Instance.Resolve<IBasketService>();
            _addToBasketPipeline = ObjectFactory.Instance.Resolve<IAddToBasketPipeline>();
            _priceGroupService = ObjectFactory.Instance.Resolve<IPriceGroupService>();
            _productService = ObjectFactory.Instance.Resolve<IProductService>();
            _mapper = ObjectFactory.Instance.Resolve<IMapper>();
            _loggingService = ObjectFactory.Instance.Resolve<ILoggingService>();
            _createNewBasketPipeline = ObjectFactory.Instance.Resolve<ICreateNewBasketPipeline>();
            _storeService = ObjectFactory.Instance.Resolve<IStoreService>();
            _currencyService = ObjectFactory.Instance.Resolve<ICurrencyService>();
            _addressService = ObjectFactory.Instance.Resolve<IAddressService>();
            _deleteOrderLinePipeline = ObjectFactory.Instance.Resolve<IDeleteOrderLinePipeline>();
            _updateOrderLinePipeline = ObjectFactory.Instance.Resolve<IUpdateOrderLinePipeline>();
            _miniBasketHelper = ObjectFactory.Instance.Resolve<IMiniBasketHelper>();
        }

        /// <summary>
        ///     Adds a new or existing billing address to the basket
        /// </summary>
        /// <param name="basketId">The id of the basket</param>
        [HttpPost]
        [Route("{basketId}/billing-address")]
        [Authorize]
        [OpenApiOperation("addOrUpdateBillingAddress", "Add or Update billing address",
            "Adds or updates the supplied billing address information to the order.")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(AddBillingAddressViewModel),
            Description = "The billing address was successfully added to the order.")]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(ErrorsViewModel),
            Description = "There was a problem with the request, see the returned error(s) in the response body.")]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel),
            Description =
                "A basket with the supplied basketId was not found on the current store.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel),
            Description =
                "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel),
            Description =
                "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult AddOrUpdateBillingAddress(
            [FromUri] string basketId,
            [ClaimBinder.FromClaim(Name = "clientId"), OpenApiIgnore] Guid storeId,
            [ClaimBinder.FromClaim(Name = "legacyStoreId"), OpenApiIgnore] int legacyStoreId,
            [FromUri] IList<View> views,
            [FromBody] AddBillingAddressRequest request, CancellationToken token)
        {
            // The id is parsed before the try block. A malformed id such as "abc" therefore
            // returns 404 without any logging and never reaches the address service. It gets the
            // same text as a well-formed id of a missing basket, so callers cannot tell the two
            // cases apart.
            if (!Guid.TryParse(basketId, out var id))
            {
                return NotFound("Basket does not exist.");
            }

            try
            {
                // AfterMap runs after AutoMapper has copied the request fields. The token's store
                // Guid, the legacy store number and the parsed basket Guid therefore always
                // override anything the mapping wrote into those properties.
                var input = _mapper.Map<AddAddressInput>(request, opt => opt.AfterMap((_, input) =>
                {
                    input.StoreId = storeId;
                    input.LegacyStoreId = legacyStoreId;
                    input.BasketId = id;
                }));

                // A missing basket or an unknown country comes back from this call as an
                // exception, caught below. Only a normal return produces the 200 response.
                var output = _addressService.CreateBillingAddress(input, token);

                // Success is always true here because reaching this line means
                // CreateBillingAddress returned without throwing. The shipping and order-line
                // actions instead copy the flag from their service output.
                var viewModel = new AddBillingAddressViewModel
                {
                    Success = true,
                    MiniBasket = views.Contains(View.MiniBasket) ? this._miniBasketHelper.MapBasket(output.Basket) : null
                };

                return Ok(viewModel);
            }
            catch (BasketNotFoundException x)
            {
                // Each catch first logs the exception with the route's raw basketId string and the
                // exception message as structured values. It then maps the exception type to a
                // response.
                this._loggingService.Error<HeadlessBasketController>(x, "Error happened while adding to basket {basketId}, {message}", basketId,
                    x.Message);

                // A basket the service cannot find gives the same 404 text as an id that failed to
                // parse above.
                return NotFound("Basket does not exist.");
            }
            catch (CountryNotFoundException x)
            {
                this._loggingService.Error<HeadlessBasketController>(x, "Error happened while adding to basket {basketId}, {message}", basketId,
                    x.Message);

                // An unknown country in the supplied address is treated as a fault in the request
                // body, so it returns 400 rather than 404.
                return BadRequest("Country does not exist.");
            }
            catch (Exception x)
            {
                // The catch-all comes last because C# needs derived exception types caught before
                // Exception. Any other failure, including one from mapping or from building the
                // mini-basket, becomes a 500 without a message.
                this._loggingService.Error<HeadlessBasketController>(x, "Error happened while adding to basket {basketId}, {message}", basketId,
                    x.Message);

                return InternalServerError();
            }
        }


        /// <summary>
        ///     Adds shipping information to basket
        /// </summary>
        /// <param name="basketId">The id of the basket</param>
        [HttpPost]
        [Route("{basketId}/shipping")]
        [Authorize]
        [OpenApiOperation("addShippingInfo", "Add shipping information",
            "Adds the supplied shipping information to the order.")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(AddShippingInformationViewModel),
            Description = "Successfully added the shipping information to the order")]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(ErrorsViewModel),
            Description = "There was a problem with the request, see the returned error(s) in the response body.")]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel),
            Description =
                "A basket with the supplied basketId was not found on the current store.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel),
            Description =
                "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel),
            Description =
                "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult AddShippingInformation(
            [FromUri] string basketId,
            [ClaimBinder.FromClaim(Name = "clientId"), OpenApiIgnore] Guid storeId,
            [ClaimBinder.FromClaim(Name = "legacyStoreId"), OpenApiIgnore] int legacyStoreId,
            [FromUri] IList<View> views,
            [FromBody] AddShippingInformationRequest request, CancellationToken token)
        {
            // Unlike the billing action, every check here runs inside the try. An unexpected
            // exception during validation therefore also ends in the logged 500 at the end.
            try
            {
                // A missing or unbindable body leaves request null, and every step below reads
                // from request, so this check runs first. BadRequest(nameof(request)) sends the
                // literal text "request" as the error.
                if (request == null)
                {
                    return BadRequest(nameof(request));
                }

                // The checks stop at the first failure, in this order: basket id, shipping method
                // id, price group id, then culture. For example, a body with ShippingMethodId "x"
                // and a malformed PriceGroupId reports only "Shipping method does not exist."
                if (!Guid.TryParse(basketId, out var guid))
                {
                    return NotFound("Basket does not exist.");
                }

                // Only the Guid format is checked here. Whether the shipping method exists is left
                // to the address service, which throws ShippingMethodNotFoundException, and both
                // cases give the same text.
                if (!Guid.TryParse(request.ShippingMethodId, out var shippingMethodId))
                {
                    return BadRequest("Shipping method does not exist.");
                }

                // As with the shipping method, this is a format check only. A well-formed id of an
                // unknown price group is reported later through PriceGroupNotFoundException, with
                // the same message.
                if (!Guid.TryParse(request.PriceGroupId, out var priceGroupId))
                {
                    return BadRequest("PriceGroup does not exist.");
                }

                // A blank code gets its own message before parsing is tried. A non-blank code that
                // TryParseCultureInfo rejects gets "CultureCode is invalid." instead.
                if (request.CultureCode.IsNullOrWhiteSpace())
                {
                    return BadRequest("CultureCode cannot be null or empty.");
                }

                // The parsed culture object, not the raw string, is what goes onto the input
                // below.
                if (!request.CultureCode.TryParseCultureInfo(out var cultureCode))
                {
                    return BadRequest("CultureCode is invalid.");
                }

                // Only the ShippingAddress part of the body is mapped. Store, basket, legacy store
                // and culture are then assigned by hand, so the mapping never decides them.
                var input = _mapper.Map<AddAddressInput>(request.ShippingAddress);
                input.StoreId = storeId;
                input.BasketId = guid;
                input.LegacyStoreId = legacyStoreId;
                input.CultureInfo = cultureCode;

                // The shipping method and price group are passed beside the address input, not
                // inside it. The result carries both a Success flag and the updated basket.
                var result =
                    this._addressService.CreateShippingAddress(shippingMethodId, priceGroupId, input, token);

                // Success is copied from the service result, so a 200 response can still report
                // Success false.
                var viewModel = new AddShippingInformationViewModel
                {
                    Success = result.Success,
                    MiniBasket = views.Contains(View.MiniBasket) ? this._miniBasketHelper.MapBasket(result.Basket) : null
                };

                return Ok(viewModel);
            }
            catch (BasketNotFoundException x)
            {
                this._loggingService.Error<HeadlessBasketController>(x,
                    "Error happened while adding shipping information to basket {basketId}, {message}", basketId,
                    x.Message);

                // A basket missing in the service gives the same 404 as an unparsable basket id.
                return NotFound("Basket does not exist.");
            }
            catch (CountryNotFoundException x)
            {
                this._loggingService.Error<HeadlessBasketController>(x,
                    "Error happened while adding shipping information to basket {basketId}, {message}", basketId,
                    x.Message);

                // An unknown country in the shipping address is a request error, so it returns
                // 400.
                return BadRequest("Country does not exist.");
            }
            catch (ShippingMethodNotFoundException x)
            {
                this._loggingService.Error<HeadlessBasketController>(x,
                    "Error happened while adding shipping information to basket {basketId}, {message}", basketId,
                    x.Message);

                // This gives the same text as the Guid format check, so a malformed id and an
                // unknown method look the same to the caller.
                return BadRequest("Shipping method does not exist.");
            }
            catch (PriceGroupNotFoundException x)
            {
                this._loggingService.Error<HeadlessBasketController>(x,
                    "Error happened while adding shipping information to basket {basketId}, {message}", basketId,
                    x.Message);

                // This matches the text of the price group format check above.
                return BadRequest("PriceGroup does not exist.");
            }
            catch (Exception x)
            {
                this._loggingService.Error<HeadlessBasketController>(x,
                    "Error happened while adding shipping information to basket {basketId}, {message}", basketId,
                    x.Message);

                // Any other failure is logged and returned as a 500 without a message.
                return InternalServerError();
            }
        }

        /// <summary>
        ///     Creates a basket on the current store
        /// </summary>
        [HttpPost]
        [Route("")]
        [Authorize]
        [OpenApiOperation("createBasket", "Create Basket", "Creates a new basket.")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(CreateBasketViewModel),
            Description = "A new basket has been created successfully")]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(ErrorsViewModel),
            Description = "There was a problem with the request, see the returned error(s) in the response body.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel),
            Description =
                "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel),
            Description =
                "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult CreateBasket(
            [ClaimBinder.FromClaim(Name = "clientId"), OpenApiIgnore] Guid storeId,
            [FromBody] CreateBasketRequest request, CancellationToken cancellation)
        {
            // Only the three exception types caught below become responses here. Any other
            // exception propagates out of the action to Web API.
            try
            {
                if (request == null)
                {
                    return BadRequest(nameof(request));
                }

                // Both lookups run before either result is checked, so the currency is queried
                // even for an unknown store. The store check comes first, so when both are missing
                // the caller sees "Store does not exist." The currency is looked up per store,
                // using the Guid from the token.
                var storeExists = _storeService.Exists(storeId, cancellation);
                var currencyExists = _currencyService.Exists(storeId, request.Currency, cancellation);

                if (!storeExists)
                {
                    return BadRequest("Store does not exist.");
                }

                if (!currencyExists)
                {
                    return BadRequest("Currency does not exist.");
                }

                // The returned boolean is not read, and CultureInfo below gets whatever
                // TryParseCultureInfo writes to the out value.
                request.CultureCode.TryParseCultureInfo(out var cultureInfo);

                // The store Guid from the token becomes ProductCatalogGroupGuid. For Properties,
                // custom properties {"gift":"yes","ref":"42"} become two key/value pairs in the
                // same order. A null CustomProperties gives an empty array, so Properties is never
                // null.
                var input = new CreateNewBasketInput
                {
                    ProductCatalogGroupGuid = storeId,
                    CultureInfo = cultureInfo,
                    Currency = request.Currency,
                    Properties = request.CustomProperties?.Select(x => new KeyValuePair<string, string>(x.Key, x.Value)).ToArray() ?? Enumerable.Empty<KeyValuePair<string,string>>().ToArray(),
                };

                // The pipeline creates the basket. Of its output, only the new BasketId is
                // returned to the caller.
                var output = this._createNewBasketPipeline.Execute(input, cancellation);

                var viewModel = new CreateBasketViewModel
                {
                    BasketId = output.BasketId
                };

                return Ok(viewModel);
            }
            catch (ProductCatalogNotFoundException x)
            {
                this._loggingService.Error<HeadlessBasketController>(x, "Error occurred while creating new basket with store {storeId}, {message}",
                    storeId, x.Message);

                // No basket exists yet, so a missing product catalog for the store is reported as
                // a 400 request error rather than a 404.
                return BadRequest("Product catalog does not exist.");
            }
            catch (CurrencyNotFoundException x)
            {
                this._loggingService.Error<HeadlessBasketController>(x, "Error occurred while creating new basket with store {storeId}, {message}",
                    storeId, x.Message);

                // This can happen even after the currency check passed above, and it gives the
                // same text as that check.
                return BadRequest("Currency does not exist.");
            }
            catch (UnexpectedPipelineException x)
            {
                this._loggingService.Error<HeadlessBasketController>(x, "Error occurred while creating new basket with store {storeId}, {message}",
                    storeId, x.Message);

                // The caller gets only a generic text. The pipeline's own message is written to
                // the log and not returned.
                return BadRequest("Execution of the pipeline failed.");
            }
        }

        /// <summary>
        ///     Deletes an orderline from the basket
        /// </summary>
        /// <param name="basketId">The id of the basket</param>
        /// <param name="lineId">The id of the orderline to delete</param>
        [HttpDelete]
        [Route("{basketId}/lines/{lineId}")]
        [Authorize]
        [OpenApiOperation("deleteOrderLine", "Delete orderLine",
            "Deletes an order line from the basket.")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(DeleteOrderLineViewModel),
            Description = "The order line was successfully deleted.")]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(ErrorsViewModel),
            Description = "There was a problem with the request, see the returned error(s) in the response body.")]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel),
            Description =
                "A basket with the supplied basketId was not found on the current store.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel),
            Description =
                "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel),
            Description =
                "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult DeleteOrderLine([FromUri] string basketId,
            [ClaimBinder.FromClaim(Name = "clientId"), OpenApiIgnore] Guid storeId,
            [ClaimBinder.FromClaim(Name = "legacyStoreId"), OpenApiIgnore] int legacyStoreId,
            [FromUri] string lineId,
            [FromUri] IList<View> views,
            [FromBody] DeleteOrderLineRequest request,
            CancellationToken token)
        {
            try
            {
                // A malformed basket id returns 404 before the body or any storage is touched.
                if (!Guid.TryParse(basketId, out var id))
                {
                    return NotFound("Basket does not exist.");
                }

                // The line id must also be a Guid. If it is not, the 404 names the order line
                // instead of the basket.
                if (!Guid.TryParse(lineId, out var orderLineId))
                {
                    return NotFound("Orderline does not exist for this basket.");
                }

                // The culture is parsed before any lookup, so an invalid code costs no storage
                // queries. The parsed CultureInfo is used later only for its Name.
                if (!request.CultureCode.TryParseCultureInfo(out var cultureCode))
                {
                    return BadRequest("CultureCode is invalid.");
                }

                // Existence is checked with the basket Guid and both store identifiers from the
                // token. Both lookups run before either result is read, and the basket is checked
                // first, so a missing basket returns 404 even if the price group is also unknown.
                var basketExists = this._basketService.Exists(id, storeId, legacyStoreId, token);
                // new Guid needs a well-formed Guid string. A null PriceGroupId throws
                // ArgumentNullException here, which the catch below logs and turns into a 500.
                var priceGroupExists =
                    this._priceGroupService.Exists(new Guid(request.PriceGroupId), storeId, token);

                if (!basketExists)
                {
                    return NotFound("Basket does not exist.");
                }

                if (!priceGroupExists)
                {
                    return BadRequest("PriceGroup does not exist.");
                }


                // The basket and line ids go through the DeleteOrderLineInput constructor. The
                // culture is passed as its name, for example "da-DK" for a parsed Danish culture.
                // PriceGroupId is parsed again from the same request string.
                var output = this._deleteOrderLinePipeline.Execute(new DeleteOrderLineInput(id, orderLineId)
                {
                    CultureCode = cultureCode.Name,
                    PriceGroupId = new Guid(request.PriceGroupId)
                }, token);

                // Success is copied from the pipeline output. The mini-basket is built from the
                // basket the pipeline returns after the deletion.
                var viewModel = new DeleteOrderLineViewModel
                {
                    Success = output.Success,
                    MiniBasket = views.Contains(View.MiniBasket) ? this._miniBasketHelper.MapBasket(output.Basket) : null
                };

                return Ok(viewModel);
            }
            catch (BasketNotFoundException x)
            {
                // Raised when the basket is gone by the time the pipeline runs, after the
                // existence check passed. The response is the same 404 as the check gives.
                this._loggingService.Error<HeadlessBasketController>(x, "Error happened while deleting order line fro basket {basketId}, {message}",
                    basketId, x.Message);

                return NotFound("Basket does not exist.");
            }
            catch (OrderLineNotFoundException x)
            {
                // The line id is part of the route, so a line the pipeline cannot find in the
                // basket is a 404 here. AddToBasket and UpdateOrderLine return 400 for the same
                // exception.
                this._loggingService.Error<HeadlessBasketController>(x, "Error happened while deleting order line from basket {basketId}, {message}",
                    basketId, x.Message);

                return NotFound("OrderLine does not exist");
            }
            catch (ArgumentNullException x)
            {
                // This covers a null PriceGroupId passed to new Guid above, as well as any
                // ArgumentNullException thrown in the pipeline. All of them give a 500.
                this._loggingService.Error<HeadlessBasketController>(x, "Error happened while deleting order line fro basket {basketId}, {message}",
                    basketId, x.Message);

                return InternalServerError();
            }
            catch (PipelineException x)
            {
                // Pipeline failures return 500 without any message text; the detail appears only
                // in the log.
                this._loggingService.Error<HeadlessBasketController>(x, "A pipeline error happened while deleting order line from basket {basketId}, {message}",
                    basketId, x.Message);
                return InternalServerError();
            }
        }

        /// <summary>
        ///     Get a basket based on the id of the basket
        /// </summary>
        /// <param name="basketId">The id of the basket</param>
        [Route("{basketId}")]
        [HttpGet]
        [Authorize]
        [OpenApiOperation("getBasket", "Get Basket",
            "Returns the full basket information.")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(GetBasketViewModel),
            Description = "The full basket information.")]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel),
            Description =
                "A basket with the supplied basketId was not found on the current store.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel),
            Description =
                "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel),
            Description =
                "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult GetBasket(
            [ClaimBinder.FromClaim(Name = "clientId"), OpenApiIgnore] Guid storeId,
            [ClaimBinder.FromClaim(Name = "legacyStoreId"), OpenApiIgnore] int legacyStoreId, string basketId,
            CancellationToken cancellation)
        {
            try
            {
                // GetBasket has no body or views; a parsed id always leads to the full basket or
                // an error.
                if (!Guid.TryParse(basketId, out var id))
                {
                    return NotFound("Basket does not exist.");
                }

                // The basket Guid is passed with both store identifiers from the token. A missing
                // basket comes back as BasketNotFoundException, which gives the 404 below.
                var output = _basketService.Get(id, storeId, legacyStoreId, cancellation);

                // The AutoMapper configuration for the service output decides the response shape;
                // no field is set by hand here.
                var viewModel = _mapper.Map<GetBasketViewModel>(output);

                return Ok(viewModel);
            }
            catch (BasketNotFoundException x)
            {
                this._loggingService.Error<HeadlessBasketController>(x, "Error occurred while getting basket with id {basketId}, {message}",
                    basketId, x.Message);

                // This gives the same 404 as an unparsable id, so the two cases look the same to
                // callers.
                return NotFound("Basket does not exist.");
            }
            catch (Exception x)
            {
                this._loggingService.Error<HeadlessBasketController>(x, "Error happened while getting basket with id {basketId}, {message}",
                    basketId, x.Message);

                // Any other failure is logged and returned as a 500 without a message.
                return InternalServerError();
            }
        }

        /// <summary>
        ///     Returns the full list of codes applied to a basket
        /// </summary>
        /// <param name="basketId">The id of the basket</param>
        [HttpGet]
        [Route("{basketId}/promotion-codes")]
        [Authorize]
        [OpenApiOperation("getPromotionCodes", "Get promotion codes",
            "Returns the full list of codes applied to a basket.")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(PromotionCodesViewModel),
            Description = "The full list of codes applied to a basket.")]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel),
            Description =
                "A basket with the supplied basketId was not found on the current store.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel),
            Description =
                "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel),
            Description =
                "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult GetPromotionCodes(
            [ClaimBinder.FromClaim(Name = "clientId"), OpenApiIgnore] Guid storeId,
            [ClaimBinder.FromClaim(Name = "legacyStoreId"), OpenApiIgnore] int legacyStoreId, string basketId,
            CancellationToken cancellation)
        {
            try
            {
                if (!Guid.TryParse(basketId, out var id))
                {
                    return NotFound("Basket does not exist.");
                }

                // No separate existence check runs here; a missing basket is reported only by the
                // exception from GetPromotionCodes.
                var promoCodesOutput = _basketService.GetPromotionCodes(id, storeId, legacyStoreId, cancellation);

                // Each returned string is wrapped in its own PromotionCodeViewModel, keeping
                // order: ["SUMMER","VIP"] becomes two entries with Code "SUMMER" and "VIP". An
                // empty sequence gives an empty list and still a 200.
                var viewModel = new PromotionCodesViewModel()
                {
                    PromotionCodes = promoCodesOutput.Select(x => new PromotionCodeViewModel()
                    {
                        Code = x
                    }).ToList()
                };

                return Ok(viewModel);
            }
            catch (BasketNotFoundException x)
            { 
                this._loggingService.Error<HeadlessBasketController>(x, "Error occurred while getting promotion code from a basket with id {basketId}, {message}",
                    basketId, x.Message);

                // A missing basket gives the same 404 text as a malformed id.
                return NotFound("Basket does not exist.");
            }
            catch (Exception x)
            {
                this._loggingService.Error<HeadlessBasketController>(x, "Error happened while getting promotion code from a basket with id {basketId}, {message}",
                    basketId, x.Message);

                return InternalServerError();
            }
        }

        /// <summary>
        /// Applies a promotion code to a basket, returns all the codes applied to a basket
        /// </summary>
        /// <param name="basketId">The id of the basket</param>
        /// <param name="code">The promotion code itself</param>
        [HttpPost]
        [Route("{basketId}/promotion-codes/{code}")]
        [Authorize]
        [OpenApiOperation("applyPromotionCode", "Applied promotion code",
            "Applies a promotion code to a basket.")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(PromotionCodesViewModel),
            Description = "The full list of codes applied to a basket.")]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel),
            Description =
                "A basket with the supplied basketId was not found on the current store.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel),
            Description =
                "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel),
            Description =
                "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult ApplyPromotionCode(
            [ClaimBinder.FromClaim(Name = "clientId"), OpenApiIgnore] Guid storeId,
            [ClaimBinder.FromClaim(Name = "legacyStoreId"), OpenApiIgnore] int legacyStoreId,
            string basketId, string code,
            [FromBody] ApplyPromotionCodeRequest request, CancellationToken token)
        {
            try
            {
                // The promotion code itself comes from the route segment, while price group and
                // culture come from the body.
                if (!Guid.TryParse(basketId, out var id))
                {
                    return NotFound("Basket does not exist.");
                }

                // The price group is checked before the code is applied, but no separate basket
                // existence check runs. A missing basket is reported only through
                // BasketNotFoundException from ApplyPromotionCode. The request body is read here,
                // and a PriceGroupId that new Guid cannot parse ends in the logged 500 at the end.
                if (!this._priceGroupService.Exists(new Guid(request.PriceGroupId), storeId, token))
                {
                    return BadRequest("PriceGroup does not exist.");
                }

                // The culture is passed on as the raw request string without validation, unlike
                // DeleteOrderLine, which parses it first. The price group string is parsed into a
                // Guid a second time for this call.
                var appliedCodes =
                    this._basketService.ApplyPromotionCode(code, request.CultureCode, new Guid(request.PriceGroupId), id,
                        storeId, legacyStoreId, token);

                // The whole returned sequence becomes the response, one PromotionCodeViewModel per
                // string, in the order the service gives.
                var viewModel = new PromotionCodesViewModel()
                {
                    PromotionCodes = appliedCodes.Select(x => new PromotionCodeViewModel()
                    {
                        Code = x
                    }).ToList()
                };

                return Ok(viewModel);
            }
            catch (BasketNotFoundException x)
            {
                this._loggingService.Error<HeadlessBasketController>(x, "Error occurred while applying promotion code from a basket with id {basketId}, {message}",
                    basketId, x.Message);

                return NotFound("Basket does not exist.");
            }
            catch (PromotionCodeException x)
            {
                this._loggingService.Error<HeadlessBasketController>(x, "Error occurred while applying promotion code from a basket with id {basketId}, {message}",
                    basketId, x.Message);

                // Every PromotionCodeException becomes the same 404 text, whatever its cause. The
                // exception's own message appears only in the log.
                return NotFound("Promotion code does not exist");
            }
            catch (Exception x)
            {
                this._loggingService.Error<HeadlessBasketController>(x, "Error happened while applying promotion code from a basket with id {basketId}, {message}",
                    basketId, x.Message);

                // Any other failure, including a malformed PriceGroupId, is logged and returned as
                // a 500.
                return InternalServerError();
            }
        }
        
        /// <summary>
        /// Removes a promotion code from a basket, returns all the codes applied to a basket
        /// </summary>
        /// <param name="basketId">The id of the basket</param>
        /// <param name="code">The promotion code itself</param>
        [HttpDelete]
        [Route("{basketId}/promotion-codes/{code}")]
        [Authorize]
        [OpenApiOperation("deletePromotionCode", "Remove promotion code",
            "Removes a promotion code from a basket.")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(PromotionCodesViewModel),
            Description = "The full list of codes applied to a basket.")]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel),
            Description =
                "A basket with the supplied basketId was not found on the current store.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel),
            Description =
                "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel),
            Description =
                "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult RemovePromotionCode(
            [ClaimBinder.FromClaim(Name = "clientId"), OpenApiIgnore] Guid storeId,
            [ClaimBinder.FromClaim(Name = "legacyStoreId"), OpenApiIgnore] int legacyStoreId,
            string basketId, string code,
            [FromBody] RemovePromotionCodeRequest request, CancellationToken token)
        {
            try
            {
                // Apart from the service call, this action repeats ApplyPromotionCode check for
                // check: parse, price group check, call, mapping.
                if (!Guid.TryParse(basketId, out var id))
                {
                    return NotFound("Basket does not exist.");
                }
                
                // As in ApplyPromotionCode, the request body is read here, and no basket existence
                // check runs before the service call.
                if (!this._priceGroupService.Exists(new Guid(request.PriceGroupId), storeId, token))
                {
                    return BadRequest("PriceGroup does not exist.");
                }

                // The service gets the route code, the raw culture string, the price group Guid,
                // the basket Guid and both store identifiers. The strings it returns are what the
                // response carries.
                var removedCodes =
                    this._basketService.RemovePromotionCode(code, request.CultureCode, new Guid(request.PriceGroupId), id,
                        storeId, legacyStoreId, token);

                // The returned strings become PromotionCodeViewModel entries in their original
                // order, and an empty result gives an empty list.
                var viewModel = new PromotionCodesViewModel()
                {
                    PromotionCodes = removedCodes.Select(x => new PromotionCodeViewModel()
                    {
                        Code = x
                    }).ToList()
                };

                return Ok(viewModel);
            }
            catch (BasketNotFoundException x)
            {
                this._loggingService.Error<HeadlessBasketController>(x, "Error occurred while removing promotion code from a basket with id {basketId}, {message}",
                    basketId, x.Message);

                return NotFound("Basket does not exist.");
            }
            catch (PromotionCodeException x)
            {
                this._loggingService.Error<HeadlessBasketController>(x, "Error occurred while removing promotion code from a basket with id {basketId}, {message}",
                    basketId, x.Message);

                // Every PromotionCodeException becomes this 404 text; the actual cause appears
                // only in the log.
                return NotFound("Promotion code does not exist");
            }
            catch (Exception x)
            {
                this._loggingService.Error<HeadlessBasketController>(x, "Error happened while removing promotion code from a basket with id {basketId}, {message}",
                    basketId, x.Message);

                return InternalServerError();
            }
        }

        /// <summary>
        ///     Adds a new order line to the basket using the Sku of the product.
        ///     If an orderline with the same sku exists, it will update the existing orderline
        /// </summary>
        /// <param name="basketId">The id of the basket</param>
        [Route("{basketId}/lines")]
        [HttpPost]
        [Authorize]
        [OpenApiOperation("addToBasket", "Add to basket",
            "Adds or updates an order line to the basket.")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(AddToBasketViewModel),
            Description = "The order line was successfully added.")]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(ErrorsViewModel),
            Description = "There was a problem with the request, see the returned error(s) in the response body.")]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel),
            Description =
                "A basket with the supplied basketId was not found on the current store.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel),
            Description =
                "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel),
            Description =
                "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult AddToBasket([FromUri] string basketId,
            [ClaimBinder.FromClaim(Name = "clientId"), OpenApiIgnore] Guid storeId,
            [ClaimBinder.FromClaim(Name = "legacyStoreId"), OpenApiIgnore] int legacyStoreId,
            [FromUri] IList<View> views,
            [FromBody] AddToBasketRequest request,
            CancellationToken token)
        {
            try
            {
                // The scope claim is read before anything else, because the price permission check
                // below must run before any other validation.
                var authClaim = _authorizer.FindClaim("scope");

                // A custom price needs the scope claim to equal "transactions:custom:price"
                // exactly. A token without a scope claim gives null through ?. and is refused as
                // well. Because this check comes before the id parse, a basketId "abc" with a
                // Price and no such scope returns a bare 403, not 404.
                if(request.Price != null && authClaim?.Value != "transactions:custom:price")
                {
                    return StatusCode(HttpStatusCode.Forbidden); 
                }

                if (!Guid.TryParse(basketId, out var id))
                {
                    return NotFound("Basket does not exist.");
                }
                // All three lookups run before any result is checked. The checks then follow in
                // order: basket, then product, then price group. For example, an unknown SKU on a
                // missing basket reports "Basket does not exist." The product lookup uses only Sku
                // and VariantSku, not the store.
                var basketExists = this._basketService.Exists(id, storeId, legacyStoreId, token);
                var productExists = this._productService.Exists(request.Sku, request.VariantSku, token);
                // A null PriceGroupId throws ArgumentNullException here, which is caught below and
                // gives a 500.
                var priceGroupExists =
                    this._priceGroupService.Exists(new Guid(request.PriceGroupId), storeId, token);

                if (!basketExists)
                {
                    return NotFound("Basket does not exist.");
                }

                if (!productExists)
                {
                    return BadRequest("Product does not exist.");
                }

                if (!priceGroupExists)
                {
                    return BadRequest("PriceGroup does not exist.");
                }

                // AfterMap runs after the automatic mapping, so the route's basket Guid always
                // replaces any BasketId the mapping set. Properties uses the same conversion as
                // CreateBasket: null custom properties become an empty array, never null.
                var input = _mapper.Map<AddToBasketInput>(request, opt => opt.AfterMap((_, input) =>
                {
                    input.BasketId = id;
                    input.Properties = request.CustomProperties?.Select(x => new KeyValuePair<string, string>(x.Key, x.Value)).ToArray() ?? Enumerable.Empty<KeyValuePair<string,string>>().ToArray();
                })); 
  
                // Both the Success flag and the basket used for the mini-basket come from this
                // pipeline output.
                var output = _addToBasketPipeline.Execute(input, token);

                var viewModel = new AddToBasketViewModel
                {
                    Success = output.Success,
                    MiniBasket = views.Contains(View.MiniBasket) ? this._miniBasketHelper.MapBasket(output.Basket) : null
                };

                return Ok(viewModel);
            }
            catch (BasketNotFoundException x)
            {
                this._loggingService.Error<HeadlessBasketController>(x, "Error happened while adding to basket {basketId}, {message}", basketId,
                    x.Message);

                return NotFound("Basket does not exist.");
            }
            catch (ProductNotFoundException x)
            {
                this._loggingService.Error<HeadlessBasketController>(x, "Error happened while adding to basket {basketId}, {message}", basketId,
                    x.Message);

                return BadRequest("Product does not exist.");
            }
            catch (PriceGroupNotFoundException x)
            {
                this._loggingService.Error<HeadlessBasketController>(x, "Error happened while adding to basket {basketId}, {message}", basketId,
                    x.Message);

                return BadRequest("PriceGroup does not exist.");
            }
            catch (OrderLineNotFoundException x)
            {
                this._loggingService.Error<HeadlessBasketController>(x, "Error happened while adding to basket {basketId}, {message}", basketId,
                    x.Message);

                // Here a missing order line counts as a request error and returns 400, while
                // DeleteOrderLine returns 404 for it.
                return BadRequest("OrderLine does not exist");
            }
            catch (PriceGroupToBasketCurrencyMismatch x)
            {
                this._loggingService.Error<HeadlessBasketController>(x, "Error happened while adding to basket {basketId}, {message}", basketId,
                    x.Message);

                // Raised when the chosen price group's currency differs from the basket's
                // currency, for example a euro price group on a basket priced in another currency.
                return BadRequest("Current basket's currency is different from the selected price group's currency.");
            }
            catch (ArgumentNullException x)
            {
                this._loggingService.Error<HeadlessBasketController>(x, "Error happened while adding to basket {basketId}, {message}", basketId,
                    x.Message);

                // This covers a null PriceGroupId passed to new Guid above, as well as any
                // ArgumentNullException thrown in the pipeline.
                return InternalServerError();
            }
            catch (PipelineException x)
            {
                // FindException looks for an ArgumentException carried by the pipeline failure.
                // Regex.IsMatch succeeds when the variant text appears anywhere in its message,
                // and the escaped dot matches only a literal period. A match turns the 500 into a
                // 400 that tells the caller to add a specific variant. The log then records the
                // inner message instead of the outer one.
                var argumentException = x.FindException<ArgumentException>();
                if(argumentException != null && Regex.IsMatch(argumentException.Message, "contains variants, and cannot be added the basket\\.")){
                    this._loggingService.Error<HeadlessBasketController>(x, "A pipeline error happened while adding to basket {basketId}, {message}", basketId,
                    argumentException.Message);
                    return BadRequest("The product contains variants, and cannot be added the basket. Add a specific variant instead.");
                }

                // This is the second known case, where the pipeline's NullReferenceException says
                // no unit price could be fixed or calculated. The pattern has no regex special
                // characters, so it works as a plain substring search and gives a 400.
                var nullReferenceException = x.FindException<NullReferenceException>();
                if(nullReferenceException != null && Regex.IsMatch(nullReferenceException.Message, "Unit price was not provided as a fixed value nor could it be calculated by PricingService, make sure that unit price can be calculated for product")){
                    this._loggingService.Error<HeadlessBasketController>(x, "A pipeline error happened while adding to basket {basketId}, {message}", basketId,
                    nullReferenceException.Message);
                    return BadRequest("Unit price was not provided. Add a specific price to the product.");
                }
                
                // Pipeline failures that match neither known message are logged with the outer
                // message and returned as a 500.
                this._loggingService.Error<HeadlessBasketController>(x, "A pipeline error happened while adding to basket {basketId}, {message}", basketId,
                    x.Message);
                return InternalServerError();
            }
        }

        /// <summary>
        ///     Updates an order line of a basket.
        /// </summary>
        [HttpPatch]
        [Route("{basketId}/lines/{lineId}")]
        [Authorize]
        [OpenApiOperation("updateOrderLine", "Update Order Line",
            "Updates an order line on the basket.")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(UpdateOrderLineViewModel),
            Description = "The order line was successfully updated.")]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(ErrorsViewModel),
            Description =
                "There was a problem with the request, see the returned error(s) in the response body.")]
        [SwaggerResponse(HttpStatusCode.NotFound, typeof(ErrorsViewModel),
            Description =
                "A basket with the supplied basketId was not found on the current store.")]
        [SwaggerResponse(HttpStatusCode.Unauthorized, typeof(ErrorsViewModel),
            Description =
                "The endpoint requires authentication.")]
        [SwaggerResponse(HttpStatusCode.Forbidden, typeof(ErrorsViewModel),
            Description =
                "The authentication token does not have access to this endpoint.")]
        public IHttpActionResult UpdateOrderLine([FromUri] string basketId,
            [FromUri] string lineId,
            [ClaimBinder.FromClaim(Name = "clientId"), OpenApiIgnore] Guid storeId,
            [ClaimBinder.FromClaim(Name = "legacyStoreId"), OpenApiIgnore] int legacyStoreId,
            [FromUri] IList<View> views,
            [FromUri] Guid priceGroupId,
            [FromUri] string cultureCode,
            [FromBody] IDictionary<string, Newtonsoft.Json.Linq.JToken> request, CancellationToken token)
        {
            try
            {
                // As in AddToBasket, the scope claim is read first so that the price check runs
                // before the ids are parsed.
                var authClaim = _authorizer.FindClaim("scope");

                // Keys are compared without regard to case. A body {"price": 10} or {"VATRATE":
                // 25} without the custom price scope gets a bare 403, even if the basket id is
                // malformed. A body {"Quantity": 3} passes whatever the scope.
                if(request.Keys.Any(x => x.Equals("Price", StringComparison.InvariantCultureIgnoreCase) || x.Equals("VatRate", StringComparison.InvariantCultureIgnoreCase)) && authClaim?.Value != "transactions:custom:price")
                {
                    return StatusCode(HttpStatusCode.Forbidden);
                }

                // The ids arrive as route strings and are parsed here, while priceGroupId is bound
                // from the query string as a Guid.
                if (!Guid.TryParse(basketId, out var id))
                {
                    return NotFound("Basket does not exist.");
                }
                // A malformed line id returns 404 and names the order line rather than the basket.
                if (!Guid.TryParse(lineId, out var orderLineId))
                {
                    return NotFound("Orderline does not exist for this basket.");
                }

                // Both lookups run before either result is read. The basket is checked first, so a
                // missing basket returns 404 even if the price group is also unknown.
                var basketExists = this._basketService.Exists(id, storeId, legacyStoreId, token);
                var priceGroupExists =
                    this._priceGroupService.Exists(priceGroupId, storeId, token);

                if (!basketExists)
                {
                    return NotFound("Basket does not exist.");
                }

                if (!priceGroupExists)
                {
                    return BadRequest("PriceGroup does not exist.");
                }

                // The key whitelist runs only after the existence checks. On an existing basket, a
                // body {"Quantity":1,"Comment":"x"} returns 400 because of "Comment". An empty
                // body {} passes, because All is true for zero entries, and the pipeline receives
                // no properties.
                if (!request.All(x => x.Key.Equals("Quantity", StringComparison.OrdinalIgnoreCase) || x.Key.Equals("Price", StringComparison.OrdinalIgnoreCase) || x.Key.Equals("VATRate", StringComparison.OrdinalIgnoreCase)))
                {
                    return BadRequest("Only quantity, price and vatrate is supported");
                }

                // The values stay as raw JTokens inside a read-only view of the request
                // dictionary, so any conversion happens in the pipeline. The culture code goes
                // through as the unvalidated query string.
                var input = new UpdateOrderLineInput
                {
                    BasketId = id,
                    Properties = request.AsReadOnly(), 
                    CultureCode = cultureCode,
                    PriceGroupId = priceGroupId,
                    OrderLineId = orderLineId
                };

                // The pipeline's output provides both the Success flag and the basket used for the
                // mini-basket.
                var output = _updateOrderLinePipeline.Execute(input, token);

                // Success is copied from the pipeline output, so a 200 response can still report
                // Success false.
                var viewModel = new UpdateOrderLineViewModel
                {
                    Success = output.Success,
                    MiniBasket = views.Contains(View.MiniBasket) ? this._miniBasketHelper.MapBasket(output.Basket) : null
                };

                return Ok(viewModel);
            }
            catch (FormatException x)
            {
                // Every FormatException from this action becomes the quantity message, even if a
                // Price or VATRate value failed to convert.
                this._loggingService.Error<HeadlessBasketController>(x,
                    "Error happened while updating order line to basket {basketId}, {message}", basketId,
                    x.Message);

                return BadRequest("Quantity must be a number greater than 0");
            }
            catch (BasketNotFoundException x)
            {
                this._loggingService.Error<HeadlessBasketController>(x, "Error happened while updating order line to basket {basketId}, {message}",
                    basketId, x.Message);

                // A basket removed after the existence check is reported through this exception,
                // with the same 404 as the check.
                return NotFound("Basket does not exist.");
            }
            catch (PriceGroupNotFoundException x)
            {
                this._loggingService.Error<HeadlessBasketController>(x,
                    "Error happened while updating order line to basket {basketId}, {message}", basketId,
                    x.Message);

                // Raised by the pipeline even after the price group existence check passed, and it
                // gives the same 400 text.
                return BadRequest("PriceGroup does not exist.");
            }
            catch (OrderLineNotFoundException x)
            {
                this._loggingService.Error<HeadlessBasketController>(x,
                    "Error happened while updating order line to basket {basketId}, {message}", basketId,
                    x.Message);

                // As in AddToBasket, a missing order line returns 400 here, while DeleteOrderLine
                // returns 404.
                return BadRequest("OrderLine does not exist");
            }
            catch (ArgumentNullException x)
            {
                this._loggingService.Error<HeadlessBasketController>(x, "Error happened while adding to basket {basketId}, {message}", basketId,
                    x.Message);

                // Any ArgumentNullException raised while building the input or running the
                // pipeline is logged and returned as a 500.
                return InternalServerError();
            }
            catch (PipelineException x)
            {
                // Uses the same message recognition as AddToBasket: an inner ArgumentException
                // whose text mentions a product with variants becomes a 400 with a hint to add a
                // variant.
                var argumentException = x.FindException<ArgumentException>();
                if(argumentException != null && Regex.IsMatch(argumentException.Message, "contains variants, and cannot be added the basket\\.")){
                    this._loggingService.Error<HeadlessBasketController>(x, "A pipeline error happened while adding to basket {basketId}, {message}", basketId,
                    argumentException.Message);
                    return BadRequest("The product contains variants, and cannot be added the basket. Add a specific variant instead.");
                }

                var nullReferenceException = x.FindException<NullReferenceException>();
                // As in AddToBasket, an inner NullReferenceException containing the unit-price
                // text becomes a 400 that asks for a specific price.
                if(nullReferenceException != null && Regex.IsMatch(nullReferenceException.Message, "Unit price was not provided as a fixed value nor could it be calculated by PricingService, make sure that unit price can be calculated for product")){
                    this._loggingService.Error<HeadlessBasketController>(x, "A pipeline error happened while adding to basket {basketId}, {message}", basketId,
                    nullReferenceException.Message);
                    return BadRequest("Unit price was not provided. Add a specific price to the product.");
                }
                
                this._loggingService.Error<HeadlessBasketController>(x, "A pipeline error happened while adding to basket {basketId}, {message}", basketId,
                    x.Message);
                // Any other pipeline failure is logged with the outer message and returned as a
                // 500.
                return InternalServerError();
            }
        }
    }
}
