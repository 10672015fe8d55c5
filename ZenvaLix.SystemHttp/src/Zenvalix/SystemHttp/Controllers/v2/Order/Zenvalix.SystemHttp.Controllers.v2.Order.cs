/*
 * Serves the order endpoints under the route prefix: creating, listing and reading orders, their
 * allowed statuses, billing, order lines, discounts, audits, payments, price groups and shipments,
 * plus the field definitions for several of these. Most actions first check query or route values,
 * then build a request model, call the order service and shape the result with a mapper. The
 * result is serialized as camel-case JSON, and paging totals go in X- headers rather than in the
 * body. The service work runs inside the base controller's translating wrappers, while some checks
 * return 400 or 401 directly before reaching them. Most actions parse the culture code, but only
 * CreateOrder rejects a code that does not parse.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Castle.Core.Internal;
using ZenvaLix.Extensions;
using ZenvaLix.Security.Transactions;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Transactions.Orders.Models;

namespace ZenvaLix.SystemHttp.Controllers.v2.Order
{
    /// <summary>
    /// These attributes apply to every action in the class. Each Route template is appended to the
    /// prefix, so "{orderGuid:guid}/billing/{cultureCode}" answers at
    /// Zenvalixapi/v2/orders/{guid}/billing/{culture}.
    /// </summary>
    [ZenvaLix.SystemHttp.Attributes.IsAuthenticated]
    [ZenvaLix.SystemHttp.Attributes.EnsureUserCulture]
    [System.Web.Http.RoutePrefix("Zenvalixapi/v2/orders")]
    public class ZenvalixOrderController : ZenvaLix.SystemHttp.Controllers.v2.ZenvalixApiBaseController
    {
        /// <summary>
        /// The service is resolved from the object factory on each access, not held in a field, so
        /// every use gets whatever instance the container hands out.
        /// </summary>
        public ZenvaLix.Infrastructure.Logging.ILoggingService LoggerService { get { return ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<ZenvaLix.Infrastructure.Logging.ILoggingService>(); } }
        /// <summary>
        /// Each read of this property resolves the service again. An action that uses it twice, as
        /// GetAvailableStatuses does with GetOrder and GetAllowedStatusesExisting, makes two
        /// Resolve calls.
        /// </summary>
        public ZenvaLix.Transactions.Orders.IOrderService OrderService { get { return ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<ZenvaLix.Transactions.Orders.IOrderService>(); } }
        /// <summary>
        /// Only GetOrder reads this property, to build the edit-page link.
        /// </summary>
        public ZenvaLix.Infrastructure.Runtime.IPathService PathService { get { return ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<ZenvaLix.Infrastructure.Runtime.IPathService>(); } }
        
        /// <summary>
        /// The template "{cultureCode}" is shared by this POST, the GET GetMany and the PATCH
        /// UpdateOrders. Only the HTTP verb decides which of them runs.
        /// </summary>
        [System.Web.Http.Route("{cultureCode}")]
        [System.Web.Http.HttpPost]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> CreateOrder ([System.Web.Http.FromBody] ZenvaLix.Transactions.Orders.Models.CreateOrderRequest createOrderRequest, [System.Web.Http.FromUri] string cultureCode)
        {
            // Order creation, unlike the read endpoints, refuses an unparseable culture, because
            // the parsed CultureInfo is stored on the new order.
            if (!cultureCode.TryParseCultureInfo(out var cultureInfo))
            {
                // This returns before the wrapper is entered, so the order service is not touched.
                // The message echoes the raw code exactly as it was sent.
                return BadRequest($"CultureCode {cultureCode} is not valid");
            }
            
            // The wrapper awaits the lambda and returns its action result. Anything the lambda
            // throws, from validation or from Create, goes through the wrapper's handling rather
            // than out of the action.
            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // Validation runs inside the translating wrapper so that a ValidationException
                // becomes an HTTP error response instead of escaping the action.
                ValidateCreateOrderRequest(createOrderRequest);
                
                // The culture is set after validation and overwrites any Culture value that was in
                // the body.
                createOrderRequest.Culture = cultureInfo;
                // The service gets the request with the parsed culture already assigned, and its
                // return value is serialized unchanged as the response body.
                var result = OrderService.Create(createOrderRequest);
                // Executing the JsonResult yields an HttpResponseMessage, which is then wrapped in
                // ResponseMessageResult. The same pattern is used throughout the class, because it
                // lets an action add headers before returning. CancellationToken.None means the
                // serialization does not observe request cancellation.
                return new System.Web.Http.Results.ResponseMessageResult(await Json(result, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None));
            });
        }
        
        /// <summary>
        /// This is virtual so derived controllers can add rules. The base rule only requires a
        /// non-blank order number, which means null, empty or whitespace is rejected.
        /// </summary>
        protected virtual void ValidateCreateOrderRequest(ZenvaLix.Transactions.Orders.Models.CreateOrderRequest createOrderRequest)
        {
            // must have an order number
            if (string.IsNullOrWhiteSpace(createOrderRequest.OrderNumber))
            {
                // Because this method runs inside the wrapper, an override that throws the same
                // exception type gets the same handling.
                throw new ZenvaLix.Exceptions.ValidationException("An order must have an order number");
            }

            var store = createOrderRequest.Store;
            var orderStatus = createOrderRequest.OrderStatus;
            var currency = createOrderRequest.Currency;
        }

        /// <summary>
        /// The guid constraint means a path whose first segment is not a guid does not match this
        /// route. That keeps it apart from "statuses/{cultureCode}", whose first segment is the
        /// literal word.
        /// </summary>
        [System.Web.Http.Route("{orderGuid:guid}/statuses/{cultureCode}")]
        [System.Web.Http.HttpGet]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> GetAvailableStatuses([System.Web.Http.FromUri] System.Guid orderGuid, [System.Web.Http.FromUri] string cultureCode, [System.Web.Http.FromUri] int startAt = 0, [System.Web.Http.FromUri] int limit = 30)
        {
            // Limit must be at least 1 and startAt at least 0. Either violation returns 400 before
            // the order is loaded.
            if (limit <= 0)
            {
                // For example, limit=0 or limit=-5 gets this 400, and limit=1 passes.
                return BadRequest("`Limit` has to be greater or equals to 1");
            }

            if (startAt < 0)
            {
                // For example, startAt=-1 gets this 400, and startAt=0 is the first item.
                return BadRequest("`startAt` has to be greater or equals to 0");
            }

            // An unknown culture is only logged at debug level and the request carries on. The
            // parsed culture is never passed to the service in this action.
            var hasCulture = cultureCode.TryParseCultureInfo(out var culture);
            if (!hasCulture)
            {
                // Only a fixed message is logged, under the controller type. The rejected code
                // itself is not included.
                LoggerService.Debug<ZenvalixOrderController>("CultureCode does not match any known culture.");
            }

            return await base.TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // Find order 
                var orderGetResult = OrderService.GetOrder(orderGuid);

                // Get order status
                var orderRequest = new global::ZenvaLix.Transactions.Orders.Models.GetOrderStatusRequest(orderGuid, orderGetResult.Store.Guid, startAt, limit);
                // Allowed statuses are looked up by the order guid together with the guid of that
                // order's store, taken from the order just loaded. startAt and limit pass through
                // unchanged, so startAt=30 with limit=30 asks for the second page of thirty.
                var orderStatusList = OrderService.GetAllowedStatusesExisting(orderRequest);
                // Only the OrderStatuses collection becomes the body. TotalCount is added as a
                // header on the executed response.
                var response = await Json(orderStatusList.OrderStatuses, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None);
                // Paging clients read the full count from this header because the body holds only
                // the requested slice of statuses.
                response.Headers.Add("X-total-count", orderStatusList.TotalCount.ToString());
                // The header is added to the HttpResponseMessage before it is wrapped, so it
                // travels with the body.
                return new System.Web.Http.Results.ResponseMessageResult(response);
            });
        }

        /// <summary>
        /// Every filter is optional. limit and startAt default to 30 and 0 and, unlike the status
        /// endpoints, are passed to the service without a range check here.
        /// </summary>
        [System.Web.Http.Route("{cultureCode}")]
        [System.Web.Http.HttpGet]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> GetMany(
            [System.Web.Http.FromUri] string cultureCode,
            [System.Web.Http.FromUri] System.Guid? store = null,
            [System.Web.Http.FromUri] System.Collections.Generic.IReadOnlyCollection<System.Guid> statuses = null,
            [System.Web.Http.FromUri] System.DateTime? from = null,
            [System.Web.Http.FromUri] System.DateTime? to = null,
            [System.Web.Http.FromUri] int limit = 30, 
            [System.Web.Http.FromUri] int startAt = 0,
            [System.Web.Http.FromUri] string searchTerm = null)
        {
            // The parsed culture is not used later in this action, so a failed parse only produces
            // the debug log line.
            var hasCulture = cultureCode.TryParseCultureInfo(out var culture);
            if (!hasCulture)
            {
                LoggerService.Debug<ZenvalixOrderController>("CultureCode does not match any known culture.");
            }

            // The store check runs inside the wrapper, so even the empty result goes through the
            // wrapper's handling.
            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // Without a store no query is run at all. The caller gets an empty array with both
                // count headers set to "0", so list screens that read the headers still see
                // consistent paging values.
                if (store == null)
                {
                    // Array.Empty<object>() serializes as an empty JSON array, [].
                    var noStoreResponse = await Json(System.Array.Empty<object>(), ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None);
                    noStoreResponse.Headers.Add("X-total-count", "0");
                    noStoreResponse.Headers.Add("X-result-count", "0");
                    return new System.Web.Http.Results.ResponseMessageResult(noStoreResponse);
                }
                
                // Both bounds are converted to UTC before the query. A DateTime with Kind
                // Unspecified is treated as local time by ToUniversalTime, so the server's time
                // zone shifts unzoned dates from the query string.
                var request = new ZenvaLix.Orders.Models.GetAllOrdersRequest(limit, startAt, searchTerm, store.Value, statuses, from?.ToUniversalTime(), to?.ToUniversalTime());
                // The response carries the page of Orders together with the two counts used for
                // the headers below.
                var response = OrderService.GetMany(request);
                // A list of dynamic holds ExpandoObjects, so each order is serialized as a JSON
                // object whose keys are whatever the two mappers added.
                var dataItems = new System.Collections.Generic.List<dynamic>();
                // One EntityDataMapper serves the whole loop, while a new OrderDataMapper is
                // created for every order.
                var dataMapper = new ZenvaLix.SystemHttp.Mappers.EntityDataMapper();
                foreach (var order in response.Orders)
                {
                    // Each order starts from an empty ExpandoObject, so no keys carry over from
                    // one order to the next.
                    System.Dynamic.ExpandoObject data = new System.Dynamic.ExpandoObject();

                    // AddMeta returns the object it filled, which is why the result is reassigned.
                    // The meta is added under the type name "order" and without a URL.
                    data = dataMapper.AddMeta(data, order, "order");
                    // The built-in order properties are added after the meta, on the same object.
                    data = new ZenvaLix.Mappers.OrderDataMapper().AddBuiltInProperties(data, order);
                    dataItems.Add(data);
                }

                // The CamelCase settings from ViewHelpers are the same ones every action here
                // passes to Json.
                var result = await Json(dataItems, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None);
                // X-total-count carries response.TotalCount and X-result-count carries
                // FilteredTotalCount. Both go out even when the page body is shorter than either
                // count.
                result.Headers.Add("X-total-count", response.TotalCount.ToString());
                // Both header values come from the service response, not from the length of
                // dataItems.
                result.Headers.Add("X-result-count", response.FilteredTotalCount.ToString());
                return new System.Web.Http.Results.ResponseMessageResult(result);
            });
        }
        
        /// <summary>
        /// This template has two segments after the prefix, guid then culture. Routes such as
        /// "{orderGuid:guid}/statuses/{cultureCode}" have three, so the two do not collide.
        /// </summary>
        [System.Web.Http.Route("{orderGuid:guid}/{cultureCode}")]
        [System.Web.Http.HttpGet]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> GetOrder([System.Web.Http.FromUri] System.Guid orderGuid, [System.Web.Http.FromUri] string cultureCode)
        {
            var hasCulture = cultureCode.TryParseCultureInfo(out var culture);
            if (!hasCulture)
            {
                LoggerService.Debug<ZenvalixOrderController>("CultureCode does not match any known culture.");
            }

            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                
                // Despite its name, this variable holds the service's result. Its Order property
                // feeds both the link and the mapping below.
                var request = OrderService.GetOrder(orderGuid);
                System.Dynamic.ExpandoObject data = new System.Dynamic.ExpandoObject();

                var mapper = new ZenvaLix.SystemHttp.Mappers.EntityDataMapper();
                // For example, if GetPath returned "/shop/", the link would be
                // "shop/orders/editOrder.aspx?id=" followed by the order's Id.
                var path = PathService.GetPath();
                // Substring(1) drops the first character of the path before the edit page link is
                // appended. An empty path would throw here, and that exception is translated by
                // the surrounding wrapper.
                var url = path.Substring(1)+"orders/editOrder.aspx?id="+request.Order.Id;
                // Unlike the list endpoint, this is the only AddMeta call that passes a URL, so a
                // single order carries a link to its edit page.
                data = mapper.AddMeta(data, request.Order, "order", url);
                // The built-in properties are added after the meta that carries the URL, on the
                // same ExpandoObject.
                data = new ZenvaLix.Mappers.OrderDataMapper().AddBuiltInProperties(data, request.Order);
                // The single order is returned as one JSON object, not as an array.
                return new System.Web.Http.Results.ResponseMessageResult(await Json((System.Dynamic.ExpandoObject)data, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None));
            });
        }
        
        /// <summary>
        /// The literal "statuses" segment gives this route a different shape from GetOrder's
        /// "{orderGuid:guid}/{cultureCode}". This list does not depend on any existing order.
        /// </summary>
        [System.Web.Http.Route("statuses/{cultureCode}")]
        [System.Web.Http.HttpGet]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> GetStatusesNew([System.Web.Http.FromUri] string cultureCode, [System.Web.Http.FromUri] bool initial = false, [System.Web.Http.FromUri] int limit = 30, [System.Web.Http.FromUri] int startAt = 0)
        {
            if (limit <= 0)
            {
                // This applies the same limit rule as GetAvailableStatuses.
                return BadRequest("`Limit` has to be greater or equals to 1");
            }

            if (startAt < 0)
            {
                // This applies the same startAt rule as GetAvailableStatuses.
                return BadRequest("`startAt` has to be greater or equals to 0");
            }

            var hasCulture = cultureCode.TryParseCultureInfo(out var culture);
            if (!hasCulture)
            {
                // As elsewhere, the parsed culture goes no further than this check.
                LoggerService.Debug<ZenvalixOrderController>("CultureCode does not match any known culture.");
            }

            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // No order or store guid is sent. The only inputs are the initial flag and the
                // paging values from the query string.
                var response = OrderService.GetAllowedStatuses(new global::ZenvaLix.Transactions.Orders.Models.GetOrderStatusNewRequest()
                {
                    // initial defaults to false when the query string omits it.
                    IsInitialOrder = initial,
                    StartAt = startAt,
                    Limit = limit,
                });
                
                // Only the statuses are serialized into the body.
                var result =  await Json(response.OrderStatuses, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None);
                // The total is written as a string, for example "12" for twelve statuses of which
                // only the requested page is in the body.
                result.Headers.Add("X-total-count", response.TotalCount.ToString());
                return new System.Web.Http.Results.ResponseMessageResult(result);
            });
        }
        
        /// <summary>
        /// The order guids come from the query string, and the body is a map from field name to raw
        /// JSON value, so it can carry any fields of any JSON type.
        /// </summary>
        [System.Web.Http.Route("{cultureCode}")]
        [System.Web.Http.HttpPatch]
        public System.Web.Http.IHttpActionResult UpdateOrders ([System.Web.Http.FromUri] string cultureCode, [System.Web.Http.FromUri] System.Collections.Generic.IEnumerable<System.Guid> guids, [System.Web.Http.FromBody] System.Collections.Generic.Dictionary<string, Newtonsoft.Json.Linq.JToken> request)
        {
            // An empty or absent guids list, or an empty body, is rejected with 400. The message
            // is just the parameter name.
            if (guids.IsNullOrEmpty())
            {
                // CreateErrorResponse wraps the text in an HttpError, so the body reports just
                // "guids".
                return ResponseMessage(Request.CreateErrorResponse(System.Net.HttpStatusCode.BadRequest, nameof(guids)));
            }
            
            if (request == null || !request.Any())
            {
                // A body of {} binds to an empty dictionary and fails the Any check, so it gets
                // this 400 as well.
                return ResponseMessage(Request.CreateErrorResponse(System.Net.HttpStatusCode.BadRequest, nameof(request)));
            }
            
            var hasCulture = cultureCode.TryParseCultureInfo(out var culture);
            if (!hasCulture)
            {
                LoggerService.Debug<ZenvalixOrderController>("CultureCode does not match any known culture.");
            }

            // This uses the synchronous translating wrapper because nothing here is awaited.
            return TranslatingExceptionToHttpStatus(() =>
            {
                // ToList enumerates the query-bound sequence once, and the request keeps that
                // snapshot.
                var getOrderRequest = new ZenvaLix.Transactions.Orders.Models.UpdateOrdersRequest()
                {
                    OrderGuids = guids.ToList(),
                    Request = request
                };

                // One OperationResponse is returned per outcome, so a batch can partly succeed and
                // the caller has to inspect each entry.
                var response = OrderService.Update(getOrderRequest);

                // The JsonResult is returned directly because no headers are added. The explicit
                // type argument fixes the serialized type to the read-only collection.
                return Json<System.Collections.Generic.IReadOnlyCollection<ZenvaLix.Catalog.Models.OperationResponse>>(response, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase);
            });
        }

        /// <summary>
        /// This template is shared with the PATCH UpdateOrderBilling below, and the verb decides
        /// which action runs.
        /// </summary>
        [System.Web.Http.Route("{orderGuid:guid}/billing/{cultureCode}")]
        [System.Web.Http.HttpGet]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> GetOrderBilling([System.Web.Http.FromUri] System.Guid orderGuid, [System.Web.Http.FromUri] string cultureCode)
        {
            var hasCulture = cultureCode.TryParseCultureInfo(out var culture);
            if (!hasCulture)
            {
                LoggerService.Debug<ZenvalixOrderController>("CultureCode does not match any known culture.");
            }

            return await base.TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // Only OrderGuid is set. Any paging fields keep whatever defaults the request
                // model has.
                var request = new GetOrderResourceRequest { OrderGuid = orderGuid };
                var response = OrderService.GetOrderBilling(request);
                
                // The list stays empty unless the service returns a non-null Items collection.
                var dataItems = new System.Collections.Generic.List<IDictionary<string, object>>();
                // AddressDataMapper is the only mapper in this class that takes an address.
                var dataMapper = new ZenvaLix.Mappers.AddressDataMapper();
                // Only the first billing address is mapped, even if the service returns several.
                // If Items is empty, FirstOrDefault passes null to the mapper. If the response or
                // Items is null, the body is an empty array.
                if (response?.Items != null)
                {
                    // The address is written into a fresh dictionary, and the mapper's return
                    // value is the entry that gets added.
                    dataItems.Add(dataMapper.AddBuiltInProperties(new System.Collections.Generic.Dictionary<string, object>(),response.Items.FirstOrDefault()));
                }

                // The body is a JSON array holding zero or one billing entry.
                return new System.Web.Http.Results.ResponseMessageResult(await Json(dataItems, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None));
            });
        }

        /// <summary>
        /// The raw field dictionary is passed on as it is. No check here rejects an empty or null
        /// body.
        /// </summary>
        [System.Web.Http.Route("{orderGuid:guid}/billing/{cultureCode}")]
        [System.Web.Http.HttpPatch]
        public System.Web.Http.IHttpActionResult UpdateOrderBilling ([System.Web.Http.FromUri] System.Guid orderGuid, [System.Web.Http.FromUri] string cultureCode, [System.Web.Http.FromBody] System.Collections.Generic.Dictionary<string, Newtonsoft.Json.Linq.JToken> request)
        {
            var hasCulture = cultureCode.TryParseCultureInfo(out var culture);
            if (!hasCulture)
            {
                LoggerService.Debug<ZenvalixOrderController>("CultureCode does not match any known culture.");
            }

            return TranslatingExceptionToHttpStatus(() =>
            {
                // The request carries the order guid and the untyped patch fields, so any
                // interpretation of those fields happens in the service.
                var updateBillingRequest = new ZenvaLix.Marketing.Models.UpdateBillingRequest(orderGuid, request);

                // The service's result is not inspected. Success means no exception was thrown.
                OrderService.UpdateBilling(updateBillingRequest);

                // Ok() gives a 200 with no body.
                return Ok();
            });
        }
        
        /// <summary>
        /// Web API attribute routing ranks a literal segment ahead of a parameter. A GET on
        /// .../orders/definitions therefore reaches this action and not GetMany with cultureCode
        /// "definitions".
        /// </summary>
        [System.Web.Http.Route("definitions")]
        [System.Web.Http.HttpGet]
        public System.Web.Http.IHttpActionResult GetShallowDefinitions()
        {
            // Access is checked before anything else, and a user with no order access in any
            // catalog group gets 401 with a fixed message. This check sits outside the translating
            // wrapper, unlike AuthorizeOrdersAccess.
            if (!SecurityService.UserCanAccessOrdersForAnyProductCatalogGroup())
            {
                // The 401 is built directly, so this denial does not pass through the translating
                // wrapper.
                return ResponseMessage(Request.CreateErrorResponse(System.Net.HttpStatusCode.Unauthorized, "User does not have access to any orders"));
            }

            
            // This returns the same definition guid and name as the full definitions endpoint, so
            // the two must be kept in step.
            return Json(new[]
            {
                new ZenvaLix.SystemHttp.Models.Definition() { Guid = new System.Guid("6D6D7911-3B95-4409-AF4B-FDDB6E66DFC4"), Name = "OrderDefinition"}
            });
        }
        
        /// <summary>
        /// "definitions/full" has two literal segments. It does not compete with
        /// "{orderGuid:guid}/{cultureCode}", because "definitions" is not a guid.
        /// </summary>
        [System.Web.Http.Route("definitions/full")]
        [System.Web.Http.HttpGet]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> GetFullDefinitions()
        {
            if (!SecurityService.UserCanAccessOrdersForAnyProductCatalogGroup())
            {
                // This is the same 401 and message as the shallow definitions endpoint.
                return ResponseMessage(Request.CreateErrorResponse(System.Net.HttpStatusCode.Unauthorized, "User does not have access to any orders"));
            }

            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // The list is declared dynamic so that AddRange binds at runtime to whatever
                // sequence type MapDefinitions returns.
                dynamic dataItems = new System.Collections.Generic.List<dynamic>();
                // The query result is built in memory with one item instead of being loaded. The
                // mapper gets the definition name and guid from it and nothing else.
                var definitionQuery = new ZenvaLix.Catalog.Models.EntityDefinitionsAndDefinitionFieldsQueryResult();
                definitionQuery.Items.Add(new ZenvaLix.Catalog.Models.EntityDefinitionsAndDefinitionFieldsQueryResult.Item
                {
                    DefinitionName = "OrderDefinition",
                    DefinitionGuid = new System.Guid("6D6D7911-3B95-4409-AF4B-FDDB6E66DFC4")
                });
                // MapDefinitions turns the single order definition item into the field
                // descriptions that the body returns.
                var mappedDefinitions = new ZenvaLix.SystemHttp.Mappers.OrderMetaMapper().MapDefinitions(definitionQuery);
                // Because dataItems is dynamic, a return type that cannot be added to the list
                // fails only at runtime, with a binder exception raised inside the wrapper.
                dataItems.AddRange(mappedDefinitions);

                // The list is serialized as a JSON array of the mapped definitions.
                System.Net.Http.HttpResponseMessage response = await Json(dataItems, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None);
                return new System.Web.Http.Results.ResponseMessageResult(response);
            });
        }
        
        /// <summary>
        /// These are the same paging defaults as the other sub-resource lists: limit 30 and startAt
        /// 0.
        /// </summary>
        [System.Web.Http.Route("{orderGuid:guid}/audits/{cultureCode}")]
        [System.Web.Http.HttpGet]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> GetOrderAudits([System.Web.Http.FromUri] System.Guid orderGuid, [System.Web.Http.FromUri] string cultureCode, [System.Web.Http.FromUri] int limit = 30, [System.Web.Http.FromUri] int startAt = 0, [System.Web.Http.FromUri] string searchTerm = null)
        {
            var hasCulture = cultureCode.TryParseCultureInfo(out var culture);
            if (!hasCulture)
            {
                LoggerService.Debug<ZenvalixOrderController>("CultureCode does not match any known culture.");
            }

            return await base.TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // The request carries the order guid and the paging window, for example StartAt 0
                // with Limit 30 for the first page.
                var request = new GetOrderResourceRequest()
                {
                    OrderGuid = orderGuid,
                    StartAt = startAt,
                    Limit = limit,
                };
                var response = OrderService.GetOrderAudits(request);
                
                var dataItems = new System.Collections.Generic.List<IDictionary<string, object>>();
                // These counters stay at 0 when the service returns null, and both headers then
                // report "0".
                var totalCount = 0;
                var resultCount = 0;
                var mapper = new ZenvaLix.Mappers.OrderAuditsDataMapper();
                // A null response still yields a 200 with an empty array and both count headers
                // set to 0.
                if(response != null)
                {
                    // Select is lazy, but AddRange enumerates it at once, so every audit is mapped
                    // before serialization. A new dictionary is created for each audit, while the
                    // mapper instance is shared.
                    dataItems.AddRange(response.Items.Select(audit => mapper.AddBuiltInProperties(new System.Collections.Generic.Dictionary<string, object>(), audit)));
                    totalCount = response.TotalCount;
                    resultCount = response.ResultCount;
                }

                var result = await Json(dataItems, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None);
                result.Headers.Add("X-total-count", totalCount.ToString());
                // X-result-count carries the service's ResultCount, which is separate from
                // TotalCount in X-total-count.
                result.Headers.Add("X-result-count", resultCount.ToString());
                return new System.Web.Http.Results.ResponseMessageResult(result);
            });
        }

        [System.Web.Http.Route("audits/definitions/full")]
        [System.Web.Http.HttpGet]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> AuditDefinitions()
        {
            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // The list's element type is fixed at compile time, so MapDefinitions must return
                // dictionaries of DefinitionField for AddRange to compile.
                var dataItems = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, ZenvaLix.SystemHttp.Models.DefinitionField>>();
                var definitionQuery = new ZenvaLix.Catalog.Models.EntityDefinitionsAndDefinitionFieldsQueryResult();
                definitionQuery.Items.Add(new ZenvaLix.Catalog.Models.EntityDefinitionsAndDefinitionFieldsQueryResult.Item
                {
                    DefinitionName = "AuditDefinition",
                    DefinitionGuid = new System.Guid("76D2AE95-E141-4327-BE3B-26F703427E7E")
                });
                // AuditMetaMapper maps the single audit definition item into field descriptions.
                var mappedDefinitions = new ZenvaLix.Mappers.AuditMetaMapper().MapDefinitions(definitionQuery);
                dataItems.AddRange(mappedDefinitions);
                var json = await Json(dataItems, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None);
                // Definitions do not depend on the user or the order, so the response is marked
                // publicly cacheable. Any change to the mapped fields can stay stale in shared
                // caches.
                json.Headers.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue {Public = true};
                return new System.Web.Http.Results.ResponseMessageResult(json);
            });
        }
        
        /// <summary>
        /// This template matches the GET GetOrderAudits, and the verb decides which action runs.
        /// </summary>
        [System.Web.Http.Route("{orderGuid:guid}/audits/{cultureCode}")]
        [System.Web.Http.HttpPost]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> CreateOrderAudit([System.Web.Http.FromUri] System.Guid orderGuid, [System.Web.Http.FromUri] string cultureCode, [System.Web.Http.FromBody] ZenvaLix.SystemHttp.Models.CreateOrderAuditRequest request)
        {
            return await base.TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // Only the message text is taken from the body. The order guid comes from the
                // route.
                var createOrderAuditRequest = new ZenvaLix.Transactions.Orders.Models.CreateOrderAuditRequest()
                {
                    OrderGuid = orderGuid,
                    Message = request.Message
                };

                // The service's reply is used only for the new audit's guid.
                var response = OrderService.CreateOrderAudit(createOrderAuditRequest);
                // The client receives just the guid of the created audit, wrapped in a response
                // model.
                var finalResult = new ZenvaLix.SystemHttp.Models.CreateOrderAuditResponse { Guid = response.AuditGuid };

                return new System.Web.Http.Results.ResponseMessageResult(await Json(finalResult, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None));
            });
        }
        
        /// <summary>
        /// Unlike the routes that carry a culture, this delete route ends at "orderLines". The line
        /// guids to remove come from the request body as a JSON array.
        /// </summary>
        [System.Web.Http.Route("{orderGuid:guid}/orderLines")]
        [System.Web.Http.HttpDelete]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> DeleteOrderLinesFromOrder([System.Web.Http.FromUri] System.Guid orderGuid, [System.Web.Http.FromBody] System.Collections.Generic.List<System.Guid> orderLinesGuids)
        {
            return await base.TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // The body's list is copied to an array for the request model.
                var deleteOrderLinesRequest = new ZenvaLix.Transactions.Orders.Models.DeleteOrderLineRequest()
                {
                    OrderGuid = orderGuid,
                    OrderLinesGuids = orderLinesGuids.ToArray()
                };
                
                // Whatever the service returns from the deletion is serialized unchanged as the
                // body.
                var response = OrderService.DeleteOrderLines(deleteOrderLinesRequest);
                
                return new System.Web.Http.Results.ResponseMessageResult(await Json(response, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None));

            });
        }
        
        /// <summary>
        /// This POST shares its template with the GET GetOrderLines, and the verb decides which
        /// runs.
        /// </summary>
        [System.Web.Http.Route("{orderGuid:guid}/orderLines/{cultureCode}")]
        [System.Web.Http.HttpPost]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> AddOrderLines([System.Web.Http.FromUri] System.Guid orderGuid, [System.Web.Http.FromUri] string cultureCode, [System.Web.Http.FromBody] ZenvaLix.Transactions.Orders.Models.CreateOrderLineRequest request)
        {
            return await base.TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // A new request is built instead of forwarding the bound one, so the route's order
                // guid takes precedence over any OrderGuid sent in the body.
                var orderLineRequest = new ZenvaLix.Transactions.Orders.Models.CreateOrderLineRequest()
                {
                    OrderGuid = orderGuid,
                    ProductGuids = request?.ProductGuids.ToArray(),
                    PriceGroupGuid = request.PriceGroupGuid
                };
                // The service's result for the added lines is returned as JSON without further
                // mapping.
                var response = OrderService.AddOrderLines(orderLineRequest);
                
                return new System.Web.Http.Results.ResponseMessageResult(await Json(response, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None));
            });
        }
        
        /// <summary>
        /// The route names both the order and the line. The body is an untyped map from field name
        /// to JSON value, like the other PATCH actions.
        /// </summary>
        [System.Web.Http.Route("{orderGuid:guid}/orderLines/{orderlineGuid:guid}/{cultureCode}")]
        [System.Web.Http.HttpPatch]
        public System.Web.Http.IHttpActionResult UpdateOrderLine ([System.Web.Http.FromUri] System.Guid orderGuid, [System.Web.Http.FromUri] System.Guid orderlineGuid, [System.Web.Http.FromUri] string cultureCode, [System.Web.Http.FromBody] System.Collections.Generic.Dictionary<string, Newtonsoft.Json.Linq.JToken> request)
        {
            var hasCulture = cultureCode.TryParseCultureInfo(out var culture);
            if (!hasCulture)
            {
                LoggerService.Debug<ZenvalixOrderController>("CultureCode does not match any known culture.");
            }

            return TranslatingExceptionToHttpStatus(() =>
            {
                // Note the argument order: the line guid comes before the order guid, which is the
                // reverse of the route.
                var updateOrderLineRequest = new ZenvaLix.Marketing.Models.UpdateOrderLineRequest(orderlineGuid, orderGuid, request);

                // This call resolves at compile time to the Update overload that takes an
                // UpdateOrderLineRequest, not the one UpdateOrders uses.
                OrderService.Update(updateOrderLineRequest);

                // A 200 with no body confirms the update. The service's result is not returned.
                return Ok();
            });
        }
        
        /// <summary>
        /// This GET shares its route with AddOrderLines. It returns a page of lines, with totals in
        /// headers.
        /// </summary>
        [System.Web.Http.Route("{orderGuid:guid}/orderLines/{cultureCode}")]
        [System.Web.Http.HttpGet]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> GetOrderLines([System.Web.Http.FromUri] System.Guid orderGuid, [System.Web.Http.FromUri] string cultureCode, [System.Web.Http.FromUri] int startAt = 0, [System.Web.Http.FromUri] int limit = 30)
        {
            var hasCulture = cultureCode.TryParseCultureInfo(out var culture);
            if (!hasCulture)
            {
                LoggerService.Debug<ZenvalixOrderController>("CultureCode does not match any known culture.");
            }

            return await base.TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // The order guid and paging window are passed, but no search term, because this
                // action accepts none.
                var request = new GetOrderResourceRequest()
                {
                    OrderGuid = orderGuid,
                    Limit = limit,
                    StartAt = startAt
                };
                // The response supplies the lines together with the total count and currency code
                // used in the headers.
                var orderLinesResponse = OrderService.GetOrderLines(request);

                var dataItems = new System.Collections.Generic.List<dynamic>();
                // As in GetMany, one EntityDataMapper is reused across the loop, while a new
                // OrderLineDataMapper is created for each line.
                var dataMapper = new ZenvaLix.SystemHttp.Mappers.EntityDataMapper();
                foreach (var orderLine in orderLinesResponse.Items)
                {
                    System.Dynamic.ExpandoObject data = new System.Dynamic.ExpandoObject();

                    // The meta is tagged "orderLine", and, as in GetMany, no URL is passed.
                    data = dataMapper.AddMeta(data, orderLine, "orderLine");
                    data = new ZenvaLix.Mappers.OrderLineDataMapper().AddBuiltInProperties(data, orderLine);
                    dataItems.Add(data);
                }

                var result = await Json(dataItems, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None);
                // X-total-count comes from the service's total, not from the length of the page.
                result.Headers.Add("X-total-count", orderLinesResponse.TotalCount.ToString());
                // The currency ISO code goes in a header, so the line amounts in the body are read
                // in that currency.
                result.Headers.Add("X-currency", orderLinesResponse.CurrencyISOCode);
                return new System.Web.Http.Results.ResponseMessageResult(result);
            });
        }
        
        /// <summary>
        /// This route adds the line guid as an extra segment, so it is separate from GetOrderLines.
        /// </summary>
        [System.Web.Http.Route("{orderGuid:guid}/orderLines/{orderLineGuid:guid}/{cultureCode}")]
        [System.Web.Http.HttpGet]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> GetOrderLine([System.Web.Http.FromUri] System.Guid orderGuid, [System.Web.Http.FromUri] System.Guid orderLineGuid, [System.Web.Http.FromUri] string cultureCode)
        {
            var hasCulture = cultureCode.TryParseCultureInfo(out var culture);
            if (!hasCulture)
            {
                LoggerService.Debug<ZenvalixOrderController>("CultureCode does not match any known culture.");
            }

            return await base.TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // The request identifies the line by both the order guid and the line guid.
                var request = new GetOrderLineRequest()
                {
                    OrderGuid =  orderGuid,
                    OrderLineGuid = orderLineGuid
                };
                // A single line comes back and is mapped with the same two mappers used for the
                // list.
                var response = OrderService.GetOrderLine(request);
                
                var dataMapper = new ZenvaLix.SystemHttp.Mappers.EntityDataMapper();
                System.Dynamic.ExpandoObject data = new System.Dynamic.ExpandoObject();
                // Meta first, then built-in properties, in the same order as GetOrderLines, so
                // both endpoints produce the same keys for a line.
                data = dataMapper.AddMeta(data, response, "orderLine");
                data = new ZenvaLix.Mappers.OrderLineDataMapper().AddBuiltInProperties(data, response);

                // The result is a single JSON object, not an array.
                return new System.Web.Http.Results.ResponseMessageResult(await Json(data, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None));
            });
        }
        
        /// <summary>
        /// The segment here is "orderlines" in lower case. Web API route matching ignores case, so
        /// "orderLines" in the request path also reaches this action.
        /// </summary>
        [System.Web.Http.Route("orderlines/definitions/full")]
        [System.Web.Http.HttpGet]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> GetOrderLineDefinitions()
        {
            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // This authorization runs inside the wrapper, so the UnauthorizedException it
                // throws is translated into the HTTP response.
                AuthorizeOrdersAccess();
                // The list is typed the same way as in AuditDefinitions, so the mapper's return
                // type is checked when the code compiles.
                var dataItems = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, ZenvaLix.SystemHttp.Models.DefinitionField>>();
                var definitionQuery = new ZenvaLix.Catalog.Models.EntityDefinitionsAndDefinitionFieldsQueryResult();
                // The definition name and guid here must match GetShallowOrderLineDefinitions, so
                // the shallow and full lists refer to the same definition.
                definitionQuery.Items.Add(new ZenvaLix.Catalog.Models.EntityDefinitionsAndDefinitionFieldsQueryResult.Item
                {
                    DefinitionName = "OrderLineDefinition",
                    DefinitionGuid = new System.Guid("FFD3DBDB-3636-4A8F-851C-C85160E8E49E")
                });
                // OrderlineMetaMapper maps the single order line definition item into its field
                // descriptions.
                var mappedDefinitions = new ZenvaLix.Mappers.OrderlineMetaMapper().MapDefinitions(definitionQuery);
                dataItems.AddRange(mappedDefinitions);
                var json = await Json(dataItems, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None);
                // This is the same public cache marking as the audit definitions, with no expiry
                // set here.
                json.Headers.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue {Public = true};
                return new System.Web.Http.Results.ResponseMessageResult(json);
            });
        }
        
        [System.Web.Http.Route("orderlines/definitions")]
        [System.Web.Http.HttpGet]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> GetShallowOrderLineDefinitions()
        {
            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // This check runs inside the wrapper, as in GetOrderLineDefinitions, so a denied
                // user gets the wrapper's response for UnauthorizedException rather than the
                // inline 401 of GetShallowDefinitions.
                AuthorizeOrdersAccess();
                // The shallow form returns only a guid and a name, with no fields.
                var dataItems = new System.Collections.Generic.List<ZenvaLix.SystemHttp.Models.Definition>()
                {
                    new ZenvaLix.SystemHttp.Models.Definition()
                    {
                        // This is the same guid as the full order line definitions endpoint.
                        Guid = new System.Guid("FFD3DBDB-3636-4A8F-851C-C85160E8E49E"),
                        Name = "OrderLineDefinition"
                    }
                };
                // The single-element list serializes as a one-item JSON array.
                return new System.Web.Http.Results.ResponseMessageResult(await Json(dataItems, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None));
            });
        }
        
        /// <summary>
        /// This throws instead of returning a result so it can be called from inside the
        /// translating wrappers. The condition is the same one the definitions endpoints check
        /// inline.
        /// </summary>
        private void AuthorizeOrdersAccess()
        {
            // The check does not depend on any order, store or catalog group in the request. It
            // only asks whether the current user has order access in at least one group.
            if (!SecurityService.UserCanAccessOrdersForAnyProductCatalogGroup())
            {
                // Callers rely on this exception propagating, which is why they call this method
                // inside the wrapper.
                throw new ZenvaLix.Exceptions.UnauthorizedException("Current user does not have sufficient permissions to access order information.");
            }
        }
        
        [System.Web.Http.Route("discounts/definitions/full")]
        [System.Web.Http.HttpGet]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> DiscountDefinitions()
        {
            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // The list is typed the same way as in the other full definition endpoints.
                var dataItems = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, ZenvaLix.SystemHttp.Models.DefinitionField>>();
                var definitionQuery = new ZenvaLix.Catalog.Models.EntityDefinitionsAndDefinitionFieldsQueryResult();
                // Only the name and guid are set on the in-memory item. DiscountMetaMapper derives
                // the fields from them.
                definitionQuery.Items.Add(new ZenvaLix.Catalog.Models.EntityDefinitionsAndDefinitionFieldsQueryResult.Item
                {
                    DefinitionName = "DiscountDefinition",
                    DefinitionGuid = new System.Guid("B0B45521-5AF3-4C5F-9F30-DFA1F9893E78")
                });
                // This is the discount-specific counterpart of the audit and order line meta
                // mappers.
                var mappedDefinitions = new ZenvaLix.Mappers.DiscountMetaMapper().MapDefinitions(definitionQuery);
                dataItems.AddRange(mappedDefinitions);
                var json = await Json(dataItems, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None);
                // The response is marked public, the same as the other full definition responses.
                json.Headers.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue {Public = true};
                return new System.Web.Http.Results.ResponseMessageResult(json);
            });
        }
        
        /// <summary>
        /// This is the discount list for one order, with the same paging defaults as the other
        /// sub-resource lists.
        /// </summary>
        [System.Web.Http.Route("{orderGuid:guid}/discounts/{cultureCode}")]
        [System.Web.Http.HttpGet]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> GetOrderDiscounts([System.Web.Http.FromUri] System.Guid orderGuid, [System.Web.Http.FromUri] string cultureCode, [System.Web.Http.FromUri] int limit = 30, [System.Web.Http.FromUri] int startAt = 0, [System.Web.Http.FromUri] string searchTerm = null)
        {
            var hasCulture = cultureCode.TryParseCultureInfo(out var culture);
            if (!hasCulture)
            {
                LoggerService.Debug<ZenvalixOrderController>("CultureCode does not match any known culture.");
            }

            return await base.TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // Unlike GetOrderAudits, the search term is forwarded to the service here.
                var request = new GetOrderResourceRequest()
                {
                    OrderGuid = orderGuid,
                    StartAt = startAt,
                    Limit = limit,
                    SearchTerm = searchTerm
                };
                // The response supplies the page of discounts, both counts and the currency code.
                var response = OrderService.GetOrderDiscounts(request);

                var dataItems = new System.Collections.Generic.List<IDictionary<string, object>>();
                var totalCount = 0;
                var resultCount = 0;
                // If the service returns nothing, X-currency is sent as an empty string.
                var currencyISOCode = "";
                // The mapper is created once and shared by every discount in the Select below.
                var mapper = new ZenvaLix.Mappers.OrderDiscountsDataMapper();
                if(response != null)
                {
                    // Each discount is mapped into its own new dictionary. AddRange runs the lazy
                    // Select at once.
                    dataItems.AddRange(response.Items.Select(discount => mapper.AddBuiltInProperties(new System.Collections.Generic.Dictionary<string, object>(), discount)));
                    totalCount = response.TotalCount;
                    resultCount = response.ResultCount;
                    // The currency is copied from the response as it is, so a null value from the
                    // service is passed to the header unchanged.
                    currencyISOCode = response.CurrencyISOCode;
                }
                
                var result = await Json(dataItems, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None);
                result.Headers.Add("X-total-count", totalCount.ToString());
                result.Headers.Add("X-result-count", resultCount.ToString());
                // Discount amounts in the body are read in this currency, the same convention as
                // the X-currency header on order lines.
                result.Headers.Add("X-currency", currencyISOCode);
                return new System.Web.Http.Results.ResponseMessageResult(result);
            });
        }
        
        /// <summary>
        /// This POST shares its route with GetOrderDiscounts. The body uses its own incoming model,
        /// which is then translated into the service model.
        /// </summary>
        [System.Web.Http.Route("{orderGuid:guid}/discounts/{cultureCode}")]
        [System.Web.Http.HttpPost]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> CreateOrderDiscount([System.Web.Http.FromUri] System.Guid orderGuid, [System.Web.Http.FromUri] string cultureCode, [System.Web.Http.FromBody] ZenvaLix.SystemHttp.Models.CreateOrderDiscountRequest request)
        {
            return await base.TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // Amount is nullable in the incoming model, so a body that omits it or sends null
                // binds to null. It is rejected here rather than being passed on as
                // AmountOffTotal.
                if (request.Amount == null)
                {
                    // This is thrown inside TranslatingExceptionToHttpStatusAsync, so the caller
                    // gets whatever status that wrapper maps ArgumentException to, not a
                    // BadRequest built here.
                    throw new System.ArgumentException($"Amount must be a non-empty number", nameof(request.Amount));
                }

                // 922337203685477 is the whole-number part of the largest value a .NET decimal
                // scaled to four places can hold when stored as a 64-bit integer (long.MaxValue /
                // 10000). Any amount whose absolute value exceeds it is rejected before it reaches
                // the order service, so both large positive and large negative discounts fail
                // here.
                if (System.Math.Abs(request.Amount.Value) > 922337203685477M)
                {
                    // For example, 922337203685477 and -922337203685477 pass, because the absolute
                    // value is not greater than the limit, while 922337203685477.5 or
                    // -922337203685478 are rejected.
                    throw new System.ArgumentException($"Amount should be between {922337203685477M} and - {922337203685477M}");
                }

                // The body's fields are renamed on the way in: Amount becomes AmountOffTotal,
                // Campaign becomes CampaignName, Details becomes Description and Promotion becomes
                // CampaignItemName.
                var createOrderDiscountRequest = new ZenvaLix.Transactions.Orders.Models.CreateOrderDiscountRequest()
                {
                    OrderGuid = orderGuid,
                    AmountOffTotal = request.Amount,
                    CampaignName = request.Campaign,
                    Description = request.Details,
                    CampaignItemName = request.Promotion
                };

                // The amount has already passed both checks by the time the service is called.
                var response = OrderService.CreateOrderDiscount(createOrderDiscountRequest);
                // Only the guid of the new discount is returned to the client.
                var finalResult = new ZenvaLix.SystemHttp.Models.CreateOrderDiscountResponse { Guid = response.OrderDiscountGuid };
                return new System.Web.Http.Results.ResponseMessageResult(await Json(finalResult, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None));
            });
        }
        
        /// <summary>
        /// This has the same shape as DeleteOrderLinesFromOrder: no culture segment, and the guids
        /// to delete come from the body.
        /// </summary>
        [System.Web.Http.Route("{orderGuid:guid}/discounts")]
        [System.Web.Http.HttpDelete]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> DeleteDiscountsFromOrder([System.Web.Http.FromUri] System.Guid orderGuid, [System.Web.Http.FromBody] System.Collections.Generic.List<System.Guid> discountGuids)
        {
            return await base.TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // The body's guid list is copied into an array for the request.
                var deleteDiscountRequest = new ZenvaLix.Transactions.Orders.Models.DeleteDiscountRequest()
                {
                    OrderGuid = orderGuid,
                    DiscountGuids = discountGuids.ToArray()
                };
                
                // The deletion result is passed back unchanged as the body.
                var response = OrderService.DeleteDiscounts(deleteDiscountRequest);
                
                return new System.Web.Http.Results.ResponseMessageResult(await Json(response, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None));
            });
        }
        
        /// <summary>
        /// This is the payment list for one order, with limit 30 and startAt 0 by default.
        /// </summary>
        [System.Web.Http.Route("{orderGuid:guid}/payments/{cultureCode}")]
        [System.Web.Http.HttpGet]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> GetOrderPayments([System.Web.Http.FromUri] System.Guid orderGuid, [System.Web.Http.FromUri] string cultureCode, [System.Web.Http.FromUri] int limit = 30, [System.Web.Http.FromUri] int startAt = 0, [System.Web.Http.FromUri] string searchTerm = null)
        {
            var hasCulture = cultureCode.TryParseCultureInfo(out var culture);
            if (!hasCulture)
            {
                LoggerService.Debug<ZenvalixOrderController>("CultureCode does not match any known culture.");
            }

            return await base.TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // As with audits, only the order guid and the paging values are sent. The search
                // term is not included.
                var request = new GetOrderResourceRequest()
                {
                    OrderGuid = orderGuid,
                    StartAt = startAt,
                    Limit = limit,
                };
                // A null response leaves the body empty and both counts at 0.
                var response = OrderService.GetOrderPayments(request);
                
                var dataItems = new System.Collections.Generic.List<IDictionary<string, object>>();
                var totalCount = 0;
                var resultCount = 0;
                // The payments mapper instance is shared across every item mapped below.
                var mapper = new ZenvaLix.Mappers.OrderPaymentsDataMapper();
                if(response != null)
                {
                    // Each payment is mapped into a fresh dictionary, so no state is shared
                    // between items.
                    dataItems.AddRange(response.Items.Select(audit => mapper.AddBuiltInProperties(new System.Collections.Generic.Dictionary<string, object>(), audit)));
                    // TotalCount and ResultCount are copied separately, so the two headers can
                    // differ.
                    totalCount = response.TotalCount;
                    resultCount = response.ResultCount;
                }
                
                var result = await Json(dataItems, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None);
                result.Headers.Add("X-total-count", totalCount.ToString());
                result.Headers.Add("X-result-count", resultCount.ToString());
                return new System.Web.Http.Results.ResponseMessageResult(result);
            });
        }
        
        /// <summary>
        /// This is the fourth full definitions endpoint built the same way: one in-memory item, a
        /// type-specific mapper and a public cache marking.
        /// </summary>
        [System.Web.Http.Route("payments/definitions/full")]
        [System.Web.Http.HttpGet]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> PaymentDefinitions()
        {
            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                var dataItems = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, ZenvaLix.SystemHttp.Models.DefinitionField>>();
                var definitionQuery = new ZenvaLix.Catalog.Models.EntityDefinitionsAndDefinitionFieldsQueryResult();
                definitionQuery.Items.Add(new ZenvaLix.Catalog.Models.EntityDefinitionsAndDefinitionFieldsQueryResult.Item
                {
                    DefinitionName = "PaymentDefinition",
                    DefinitionGuid = new System.Guid("9C7338B0-9594-45CF-82D6-892C1AC45075")
                });
                // PaymentMetaMapper supplies the payment fields for the single definition item.
                var mappedDefinitions = new ZenvaLix.Mappers.PaymentMetaMapper().MapDefinitions(definitionQuery);
                dataItems.AddRange(mappedDefinitions);
                var json = await Json(dataItems, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None);
                // This has the same public cacheability as the other definition responses.
                json.Headers.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue {Public = true};
                return new System.Web.Http.Results.ResponseMessageResult(json);
            });
        }

        /// <summary>
        /// This action does not parse the culture code, so an unknown code is not even logged here.
        /// </summary>
        [System.Web.Http.Route("{orderGuid:guid}/priceGroups/{cultureCode}")]
        [System.Web.Http.HttpGet]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> GetOrderPriceGroups(
            [System.Web.Http.FromUri] System.Guid orderGuid,
            [System.Web.Http.FromUri] string cultureCode,
            [System.Web.Http.FromUri] int limit = 30,
            [System.Web.Http.FromUri] int startAt = 0,
            [System.Web.Http.FromUri] string searchTerm = null)
        {
            return await base.TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // The search term is forwarded to the service, as it is for discounts and
                // shipments.
                var request = new GetOrderResourceRequest()
                {
                    OrderGuid = orderGuid,
                    StartAt = startAt,
                    Limit = limit,
                    SearchTerm = searchTerm
                };
                // The response supplies the price group items and the two counts.
                var response = OrderService.GetOrderPriceGroups(request);

                // Unlike the other lists, this one uses a typed response model instead of a mapper
                // filling dictionaries.
                var dataItems = new System.Collections.Generic.List<ZenvaLix.SystemHttp.Models.GetOrderPriceGroupsResponse>();
                var totalCount = 0;
                var resultCount = 0;
                if(response != null)
                {
                    // Only Name and Guid are exposed for each price group. Any other fields on the
                    // service item are dropped.
                    dataItems.AddRange(response.Items.Select(x => new ZenvaLix.SystemHttp.Models.GetOrderPriceGroupsResponse
                    {
                        Name = x.Name,
                        Guid = x.Guid,
                    }));
                    // With no response from the service, both counts stay 0 and the body is [].
                    totalCount = response.TotalCount;
                    resultCount = response.ResultCount;
                }

                var result = await Json(dataItems, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None);
                result.Headers.Add("X-total-count", totalCount.ToString());
                result.Headers.Add("X-result-count", resultCount.ToString());
                return new System.Web.Http.Results.ResponseMessageResult(result);
            });
        }

        /// <summary>
        /// This follows the same steps as the payment definitions, but for shipments.
        /// </summary>
        [System.Web.Http.Route("shipments/definitions/full")]
        [System.Web.Http.HttpGet]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> ShipmentDefinitions()
        {
            return await TranslatingExceptionToHttpStatusAsync(async () =>
            {
                var dataItems = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, ZenvaLix.SystemHttp.Models.DefinitionField>>();
                var definitionQuery = new ZenvaLix.Catalog.Models.EntityDefinitionsAndDefinitionFieldsQueryResult();
                definitionQuery.Items.Add(new ZenvaLix.Catalog.Models.EntityDefinitionsAndDefinitionFieldsQueryResult.Item
                {
                    DefinitionName = "ShipmentDefinition",
                    DefinitionGuid = new System.Guid("D296B6AE-CB4E-42E6-AC53-9ADE3D80F364")
                });
                // ShipmentMetaMapper maps the single shipment definition item into field
                // descriptions.
                var mappedDefinitions = new ZenvaLix.Mappers.ShipmentMetaMapper().MapDefinitions(definitionQuery);
                dataItems.AddRange(mappedDefinitions);
                var json = await Json(dataItems, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None);
                // This is the same public cache marking as the other definition responses.
                json.Headers.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue {Public = true};
                return new System.Web.Http.Results.ResponseMessageResult(json);
            });
        }

        /// <summary>
        /// This GET shares its template with UpdateOrderShipment, and the verb decides which runs.
        /// </summary>
        [System.Web.Http.Route("{orderGuid:guid}/shipments/{cultureCode}")]
        [System.Web.Http.HttpGet]
        public async System.Threading.Tasks.Task<System.Web.Http.IHttpActionResult> GetOrderShipments([System.Web.Http.FromUri] System.Guid orderGuid, [System.Web.Http.FromUri] string cultureCode, [System.Web.Http.FromUri] int limit = 30, [System.Web.Http.FromUri] int startAt = 0, [System.Web.Http.FromUri] string searchTerm = null)
        {
            var hasCulture = cultureCode.TryParseCultureInfo(out var culture);
            if (!hasCulture)
            {
                LoggerService.Debug<ZenvalixOrderController>("CultureCode does not match any known culture.");
            }

            return await base.TranslatingExceptionToHttpStatusAsync(async () =>
            {
                // The request carries the order guid, the paging window and the search term.
                var request = new GetOrderResourceRequest()
                {
                    OrderGuid = orderGuid,
                    StartAt = startAt,
                    Limit = limit,
                    SearchTerm = searchTerm
                };
                // The response supplies the page of shipments and the two counts for the headers.
                var response = OrderService.GetOrderShipments(request);
                
                var dataItems = new System.Collections.Generic.List<IDictionary<string, object>>();
                var totalCount = 0;
                var resultCount = 0;
                // A single mapper is shared across the shipments, and each shipment is written
                // into its own fresh dictionary.
                var mapper = new ZenvaLix.Mappers.OrderShipmentsDataMapper();
                if(response != null)
                {
                    // AddRange forces the lazy Select, so each shipment is mapped before
                    // serialization.
                    dataItems.AddRange(response.Items.Select(shipment => mapper.AddBuiltInProperties(new System.Collections.Generic.Dictionary<string, object>(), shipment)));
                    totalCount = response.TotalCount;
                    resultCount = response.ResultCount;
                }

                var result = await Json(dataItems, ZenvaLix.SystemHttp.Helpers.ViewHelpers.CamelCase).ExecuteAsync(System.Threading.CancellationToken.None);
                result.Headers.Add("X-total-count", totalCount.ToString());
                // X-result-count reports the service's ResultCount and X-total-count its
                // TotalCount, both 0 when there is no response.
                result.Headers.Add("X-result-count", resultCount.ToString());
                return new System.Web.Http.Results.ResponseMessageResult(result);
            });
        }

        /// <summary>
        /// This PATCH carries no shipment guid in the route, unlike UpdateOrderLine, which names
        /// the line.
        /// </summary>
        [System.Web.Http.Route("{orderGuid:guid}/shipments/{cultureCode}")]
        [System.Web.Http.HttpPatch]
        public System.Web.Http.IHttpActionResult UpdateOrderShipment ([System.Web.Http.FromUri] System.Guid orderGuid, [System.Web.Http.FromUri] string cultureCode, [System.Web.Http.FromBody] System.Collections.Generic.Dictionary<string, Newtonsoft.Json.Linq.JToken> request)
        {
            var hasCulture = cultureCode.TryParseCultureInfo(out var culture);
            if (!hasCulture)
            {
                LoggerService.Debug<ZenvalixOrderController>("CultureCode does not match any known culture.");
            }

            return TranslatingExceptionToHttpStatus(() =>
            {
                // The shipment is addressed by order guid alone, so the patch applies to whatever
                // shipment the service resolves for the order.
                var updateShipmentRequest = new ZenvaLix.Marketing.Models.UpdateShipmentRequest(orderGuid, request);

                // As with billing, the service result is ignored. Success is signalled by no
                // exception being thrown.
                OrderService.UpdateShipment(updateShipmentRequest);

                // The client gets a 200 with no body, even though the body could have changed
                // several shipment fields.
                return Ok();
            });
        }
    }
}
