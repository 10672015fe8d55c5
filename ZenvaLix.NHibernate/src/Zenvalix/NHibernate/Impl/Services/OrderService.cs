/*
 * Implements the order service over NHibernate. It creates orders, edits their lines, addresses,
 * shipments, discounts and statuses, and returns paged views of orders and their parts. Most entry
 * points first load the order or store and check permissions through the security service;
 * AuthorizeAndLoadOrder adds an editable-status check for writes. Changes are made on the loaded
 * entities, many of them recorded as OrderStatusAudit entries, and are then persisted by running
 * SaveOrderPipeline on the order. Reads build queries from QueryBuilder, often queue an unfiltered
 * count as an NHibernate future before applying a search term, and page the result with Paginate
 * before mapping entities to response models.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using NHibernate.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Exceptions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Infrastructure.Runtime;
using ZenvaLix.Lazy;
using ZenvaLix.Marketing.Models;
using ZenvaLix.NHibernate.Impl.QueryBuilder;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.AddToBasket;
using ZenvaLix.Pipelines.UpdateLineItem;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Security.Transactions;
using ZenvaLix.Transactions;
using ZenvaLix.Transactions.Orders;
using ZenvaLix.Transactions.Orders.Models;
using ZenvaLix.Transactions.Payments;
using ZenvaLix.Orders.Models;
using IOrderService = ZenvaLix.Transactions.Orders.IOrderService;
using Address = ZenvaLix.Transactions.Orders.Models.Address;
using Discount = ZenvaLix.Transactions.Orders.Models.Discount;
using OrderLine = ZenvaLix.EntitiesV2.OrderLine;
using OrderStatusAudit = ZenvaLix.EntitiesV2.OrderStatusAudit;
using PriceGroup = ZenvaLix.EntitiesV2.PriceGroup;
using Product = ZenvaLix.EntitiesV2.Product;
using Shipment = ZenvaLix.EntitiesV2.Shipment;

namespace ZenvaLix.NHibernate.Impl.Services
{
    /// <summary>
    /// Dependencies arrive through public settable properties after the parameterless constructor
    /// has run, so the constructor only prepares a deferred query and reads none of them.
    /// </summary>
    public class OrderService : IOrderService
    {
        /// <summary>
        /// Sentinel order number: when CreateOrderRequest.OrderNumber equals this text, Create
        /// replaces it with the next number from the store's number series.
        /// </summary>
        private const string AutoOrderNumber = "(auto)";
		/// <summary>
		/// Statuses flagged RenderInMenu, read lazily and held with a five-minute timeout.
		/// ApplyFilters uses their ids as the default status filter when an order list request
		/// gives neither statuses nor dates.
		/// </summary>
		private readonly LazyWithTimeout<OrderStatus[]> _renderOrderStatuses;

	    [Mandatory]
	    public IRepository<Currency> CurrencyRepository { get; set; }

        [Mandatory]
        public ISessionProvider Session { get; set; }

        [Mandatory]
        public ILoggingService LoggingService { get; set; }

        [Mandatory]
        public INumberSeriesService NumberSeriesService { get; set; }
 
	    [Mandatory]
	    public IRepository<OrderStatus> OrderStatusRepository { get; set; }

	    /// <summary>
	    /// Resolved from the container on each access rather than injected, so every permission
	    /// check goes through whatever ISecurityService the container returns at that moment.
	    /// </summary>
	    public ISecurityService SecurityService => ObjectFactory.Instance.Resolve<ISecurityService>();

	    public IQueryBuilder QueryBuilder { get; set; }

		[Mandatory]
		public IRepository<ProductCatalogGroup> ProductCatalogGroupRepository { get; set; }

		[Mandatory]
		public IRepository<PurchaseOrder> PurchaseOrderRepository { get; set; }

        [Mandatory]
        public IRepository<OrderLine> OrderLineRepository { get; set; }

        [Mandatory]
        public IRepository<PriceGroup> PriceGroupRepository { get; set; }

        [Mandatory]
        public IPipeline<PurchaseOrder> SaveOrderPipeline { get; set; }

        [Mandatory]
        public IRepository<ShippingMethod> ShippingMethodRepository { get; set; }

        [Mandatory]
        public IRepository<Country> CountryRepository { get; set; }

        [Mandatory]
        public ISystemClock SystemClock { get; set; }

        /// <summary>
        /// Looked up by the name "AddToBasket" on each access; ExecuteAddToBasketPipeline runs it
        /// once per product added to an order.
        /// </summary>
        public IPipeline<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>> AddToBasketPipeline
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IPipeline<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>>>("AddToBasket");
            }
        }

        [Mandatory]
        public ITextSanitizer TextSanitizer { get; set; }

        [Mandatory]
        public IPipeline<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>> UpdateLineItemPipeline { get; set; }

        public OrderService()
        {
            // The lambda reads QueryBuilder only when the lazy value is first evaluated, not at
            // construction, so the property can still be injected after the constructor returns.
            // Reading the value before injection would dereference a null QueryBuilder.
            _renderOrderStatuses = LazyWithTimeout.For(() => QueryBuilder.GetQuery<OrderStatus>().Where(x => x.RenderInMenu).ToArray(),
				TimeSpan.FromMinutes(5));
        }

        /// <summary>
        /// Builds a fresh, editable order for a store, with placeholder customer and address data,
        /// one shipment and an opening audit entry, then persists it through SaveOrderPipeline and
        /// returns its Guid and number.
        /// </summary>
        public virtual CreateOrderResponse Create(CreateOrderRequest createOrderRequest)
        {
            // The store must exist and the user must be allowed to view its orders; a missing
            // store is reported as unauthorized rather than as not found.
            var store = ProductCatalogGroupRepository.Select().FirstOrDefault(x => x.Guid == createOrderRequest.Store);
            if (store == null || !SecurityService.CanViewOrders(store))
            {
                throw new UnauthorizedException("User is not authorized to create order");
            }

            // Status and currency are queued as NHibernate future queries and sent together when
            // the first Value is read, so both lookups share one round trip.
            var statusFuture = OrderStatusRepository.Select().Where(x=>x.Guid == createOrderRequest.OrderStatus).ToFutureValue(x => x.FirstOrDefault());
            var currencyFuture = CurrencyRepository.Select().Where(x=>x.Guid == createOrderRequest.Currency).ToFutureValue(x => x.FirstOrDefault());
            var orderStatus = statusFuture.Value;
            var currency = currencyFuture.Value;

	        // Uniqueness is checked on the requested number as given, before the "(auto)" sentinel
	        // is swapped for a generated number, so the generated number itself is not checked
	        // here.
	        ValidateOrderNumber(createOrderRequest.OrderNumber);

            if (currency == null)
            {
                throw new ValidationException("Order must have a currency");
            }

            if (orderStatus == null)
            {
                throw new ValidationException("Order must have a status");
            }

            // A new order needs a status that both allows editing and is shown in the menu.
            // Without AllowOrderEdit, later line and address edits through AuthorizeAndLoadOrder
            // would be refused; without RenderInMenu, the order would fall outside the default
            // list filter in ApplyFilters.
            if (!orderStatus.AllowOrderEdit || !orderStatus.RenderInMenu)
            {
                throw new ValidationException("This status is not valid for a newly created order");
            }

            if (store == null)
            {
                throw new ValidationException("Order must be linked to a store");
            }

            // GetOrderNumber throws a ValidationException when the store has no number series, so
            // "(auto)" only works for stores that have one. The generated number is sanitized
            // before it is written back to the request and then to the order.
            if (createOrderRequest.OrderNumber == AutoOrderNumber)
            {
                var orderNumber = GetOrderNumber(store.OrderNumberSerie?.Name);
                createOrderRequest.OrderNumber = TextSanitizer.SanitizeInput(orderNumber);
            }

            // The shipping method falls back from the store's first method to the first
            // non-deleted one overall. The country falls back from that method's first eligible
            // country to the first non-deleted country, and both the billing and shipment address
            // get this country.
            var firstShippingMethod = store.ShippingMethods.FirstOrDefault() ?? ShippingMethod.FirstOrDefault(x => !x.Deleted);
            var firstEligibleCountry = firstShippingMethod.EligibleCountries.FirstOrDefault() ?? Country.FirstOrDefault(x => !x.Deleted);
            // Customer and address text fields start as empty strings rather than null, to be
            // filled later through UpdateBilling and UpdateShipment. CreatedDate and CompletedDate
            // both take the current UTC time.
            var purchaseOrder = new PurchaseOrder
            {
                OrderNumber = createOrderRequest.OrderNumber,
                Customer = new Customer
                {
                    FirstName = "",
                    LastName = ""
                },
                OrderStatus = orderStatus,
                ProductCatalogGroup = store,
                BillingCurrency = currency,
                BillingAddress = new OrderAddress
                {
                    FirstName = "",
                    LastName = "",
                    EmailAddress = "",
                    Line1 = "",
                    PostalCode = "",
                    City = "",
                    AddressName = "", // we must save it empty
                    Country = firstEligibleCountry,
                },
                CreatedDate = SystemClock.UtcNow.UtcDateTime,
                CompletedDate = SystemClock.UtcNow.UtcDateTime,
                CultureCode = createOrderRequest.Culture.Name
            };

            // Each order built here gets exactly one shipment. UpdateShipment, AddOrderLines and
            // the shipment country and method handlers all work on the first shipment, so this one
            // becomes the target of later edits.
            purchaseOrder.AddShipment(new Shipment
            {
                ShipmentName = firstShippingMethod.Name,
                ShippingMethod = firstShippingMethod,
                ShipmentAddress = new OrderAddress
                {
                    FirstName = "",
                    LastName = "",
                    EmailAddress = "",
                    Line1 = "",
                    PostalCode = "",
                    City = "",
                    AddressName = "", // we must save it empty
                    Country = firstEligibleCountry
                }
            });
            // Opening audit entry, linked to both the order and its initial status.
            var auditEntry = new OrderStatusAudit
            {
                NewOrderStatus = purchaseOrder.OrderStatus,
                PurchaseOrder = purchaseOrder,
                Message = "New order created.",
                CreatedOn = SystemClock.UtcNow.UtcDateTime
            };
            purchaseOrder.AddOrderStatusAudit(auditEntry);

            // Persists the order together with its shipment and audit entry; the Guid returned
            // below is read after the pipeline has run.
            SaveOrderPipeline.Execute(purchaseOrder);

            return new CreateOrderResponse
            {
                Guid = purchaseOrder.Guid,
                OrderNumber = purchaseOrder.OrderNumber,
            };
        }
        
        /// <summary>
        /// Lists the statuses an existing order may move to next. A null request yields an empty
        /// response instead of an error. The order must belong to the given store; an order not
        /// found in that store also yields an empty response. UpdateStatus calls this page by page
        /// to validate a requested status.
        /// </summary>
        public virtual GetOrderStatusResponse GetAllowedStatusesExisting(GetOrderStatusRequest request)
        {
            if (request == null)
                return new GetOrderStatusResponse(Array.Empty<OrderStatusSlim>(), limit:0);
            
            var store = ProductCatalogGroupRepository.Select().FirstOrDefault(x => x.Guid == request.StoreGuid);
            if (store == null || !SecurityService.CanViewOrders(store))
            {
                throw new UnauthorizedException("User is not authorized to view statuses");
            }

            var order = QueryBuilder.GetQuery<PurchaseOrder>().FirstOrDefault(x => x.Guid == request.OrderGuid && request.StoreGuid == x.ProductCatalogGroup.Guid);
            return GetAvailableOrderStatusCollection(order, request.StartAt, request.Limit);
        }

		/// <summary>
		/// Lists statuses for an order that is not yet created. Initial orders only see statuses
		/// that allow editing; other requests see all statuses. Access needs order rights on at
		/// least one store rather than on a specific one.
		/// </summary>
		public virtual GetOrderStatusResponse GetAllowedStatuses(GetOrderStatusNewRequest request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));
            
	        var accessOrders = SecurityService.UserCanAccessOrdersForAnyProductCatalogGroup();
			if (!accessOrders) {
				throw new UnauthorizedException("User is not authorized to view statuses");
			}

		    // The conditional is part of the query expression, so when IsInitialOrder is false the
		    // filter passes every status.
		    var searchQuery =
			    QueryBuilder.GetQuery<OrderStatus>()
					      .Where(o => request.IsInitialOrder ? o.AllowOrderEdit : true);

		    var pagination = searchQuery.Paginate(request.StartAt, request.Limit);

            return new GetOrderStatusResponse(pagination.Items.Select(MapTo).ToArray(), pagination.TotalCount);
        }

        /// <summary>
        /// Returns one page of a store's orders, newest CompletedDate first, with ModifiedOn
        /// breaking ties. A null request or an empty store Guid returns an empty result before any
        /// permission check.
        /// </summary>
        public virtual GetAllOrdersResponse GetMany(GetAllOrdersRequest request)
        {
	        if (request == null || request.StoreGuid == Guid.Empty)
		        return new GetAllOrdersResponse(Array.Empty<Orders.Models.Order>(), limit: 0, totalResultCount: 0);
	        
            var store =
                ProductCatalogGroupRepository.Select().FirstOrDefault(x => x.Guid == request.StoreGuid);

            if (store == null || !SecurityService.CanViewOrders(store))
            {
                throw new UnauthorizedException("User is not authorized to view orders");
            }

            // Matches on the loaded store's numeric id rather than on the request Guid.
            var orders = QueryBuilder.GetQuery<PurchaseOrder>().Where(x=>store.Id == x.ProductCatalogGroup.ProductCatalogGroupId);

            // This future counts all of the store's orders before any filter or search and becomes
            // the response's total result count, while pagination.TotalCount counts only the
            // filtered and searched orders. For example, a store with 200 orders of which 12 match
            // the search gives 12 and 200.
            var totalCountFuture = orders.ToFutureValue(x => x.Count());

            var orderQuery = ApplyFilters(orders, request.FilterStatuses, request.FilterFrom, request.FilterTo);

            var query = ApplySearchTerm(orderQuery, request.SearchTerm);

            var pagination =
                query.OrderByDescending(x => x.CompletedDate).ThenByDescending(x=>x.ModifiedOn).Paginate(request.Start, request.Limit);
 
            return new GetAllOrdersResponse(pagination.Items.Select(MapTo).ToArray(), pagination.TotalCount, totalCountFuture.Value);
        }
        
        /// <summary>
        /// Loads one order by Guid for viewing. It throws NotFoundException when the order is
        /// missing and UnauthorizedException when the user cannot view the order's store; the
        /// response carries the mapped order and its store entity.
        /// </summary>
        public GetOrderResponse GetOrder(Guid guid)
        {
            var order = PurchaseOrderRepository.SingleOrDefault(x => x.Guid == guid);
            if (order == null)
            {
                throw new NotFoundException($"The order was not found. OrderGuid: {guid}");
            }

            if (!SecurityService.CanViewOrders(order.ProductCatalogGroup))
            {
                throw new UnauthorizedException($"Current user does not have permission to view the order. OrderGuid: {guid}");
            }

            return new GetOrderResponse(MapTo(order), order.ProductCatalogGroup);
        }

        /// <summary>
        /// Removes the requested lines from an editable order and reports one response per Guid.
        /// Successes come first, then one failure for each distinct requested Guid that matched no
        /// line. For example, requesting A, B and C on an order holding A and C removes A and C and
        /// reports B as not found. The order is saved even when nothing was removed.
        /// </summary>
        public virtual List<OperationResponse> DeleteOrderLines(DeleteOrderLineRequest operationRequest)
		{
			var order = PurchaseOrderRepository.SingleOrDefault(x => x.Guid == operationRequest.OrderGuid);

			// Edit permission is checked before the status rule, so a user without rights gets
			// UnauthorizedException even for an order whose status blocks editing.
			if (!SecurityService.CanEditPurchaseOrder(order))
			{
				throw new UnauthorizedException($"Current user does not have permission to edit the order. OrderGuid: {operationRequest.OrderGuid}");
			}

			if (!order.OrderStatus.AllowOrderEdit)
			{
				throw new ValidationException("An order with status " + order.OrderStatus.Name + " cannot be edited.");
			}

			var deletedOrderLines = new List<Guid>();

			// Matching lines are copied into a separate list, so the loop walks that list while
			// RemoveOrderLine changes the order's own collection.
			var allOrderLines = order.OrderLines.Where(x => operationRequest.OrderLinesGuids.Contains(x.Guid)).ToList();

			foreach (var orderLine in allOrderLines)
			{
				order.RemoveOrderLine(orderLine);
				deletedOrderLines.Add(orderLine.Guid);

				// Each removed line gets its own audit entry recording SKU, name and total as they
				// were at removal.
				order.AddOrderStatusAudit(new OrderStatusAudit
				{
					NewOrderStatus = order.OrderStatus,
					Message = $"Deleted order line {orderLine.GetSku()} {orderLine.ProductName}. Value {orderLine.Total.ToCurrencyAmount()}.",
					PurchaseOrder = order,
					CreatedOn = SystemClock.UtcNow.UtcDateTime
				});
			}

			var operationResponses = new List<OperationResponse>();
			operationResponses.AddRange(
				deletedOrderLines.Select(guid => new OperationResponse
				{
					Guid = guid,
					Message = $"OrderLine with GUID {guid} was removed from order {order.Guid}.",
					StatusCode = OperationResponseStatusCode.Success.ToString()
				}));
			// Except yields distinct values, so a Guid that was requested twice and not found is
			// reported only once.
			operationResponses.AddRange(operationRequest.OrderLinesGuids.Except(deletedOrderLines).Select(
				guid => new OperationResponse
				{
					Guid = guid,
					Message = $"OrderLine with GUID {guid} was not found on order {order.Guid}.",
					StatusCode = OperationResponseStatusCode.Fail.ToString()
				}));

			SaveOrderPipeline.Execute(order);

			return operationResponses;
		}

		/// <summary>
		/// Adds one line, quantity 1, for each requested product that has a price in the chosen
		/// price group, then saves the order. Products are sorted into added, not found and without
		/// a price. For example, requesting P1 priced in the group, P2 existing without such a
		/// price and P3 unknown gives a success for P1, a validation error for P2 and a failure for
		/// P3.
		/// </summary>
		public virtual List<OperationResponse> AddOrderLines(CreateOrderLineRequest operationRequest)
		{
			var order = AuthorizeAndLoadOrder(operationRequest.OrderGuid, true);
			
			// An empty price group Guid is rejected before any query runs; a non-empty but unknown
			// Guid is rejected below, also with ArgumentException.
			if (operationRequest.PriceGroupGuid == Guid.Empty)
			{
				throw new ArgumentException("PriceGroup guid must be specified");
			}

			// The first shipment, if any; AddOrderLineToOrder attaches new lines to the order only
			// when this is not null.
			var shipment = order.Shipments.FirstOrDefault();

			// All requested products are loaded in one query; Guids with no product simply have no
			// entry here.
			var products = QueryBuilder.GetQuery<Product>().Where(product => operationRequest.ProductGuids.Contains(product.Guid)).ToList();

			var priceGroup = PriceGroupRepository.SingleOrDefault(x => x.Guid == operationRequest.PriceGroupGuid);

			if (priceGroup == null)
			{
				throw new ArgumentException($"PriceGroup with guid: {operationRequest.PriceGroupGuid} was not found");
			}
			var allProducts = products.Select(p => p.Guid).ToList();
			// Lazy sequence filtered in memory with the HasPriceForPriceGroup predicate; it is
			// evaluated again each time it is enumerated below.
			var productWithPriceForPriceGroup = products.Where(HasPriceForPriceGroup(operationRequest.PriceGroupGuid));
			var productsWithoutPriceForPriceGroup = allProducts.Except(productWithPriceForPriceGroup.Select(x => x.Guid)).ToList();
			var addedProducts = products
				.Select(x => x.Guid)
				.Except(productsWithoutPriceForPriceGroup);

			// Requested Guids that matched no product at all. Priced and unpriced products were
			// both found, so neither group ends up in this list.
			var notFoundProducts = operationRequest.ProductGuids
				.Except(allProducts)
				.Except(productsWithoutPriceForPriceGroup)
				.Except(productWithPriceForPriceGroup.Select(x => x.Guid))
				.ToList();

			// Lines are created before the save, so the pipeline persists them together with their
			// audit entries.
			AddOrderLineToOrder(productWithPriceForPriceGroup, order, priceGroup, shipment);

			SaveOrderPipeline.Execute(order);

			return GetAddOrderLinesOperationResponse(
				addedProducts, order, notFoundProducts, productsWithoutPriceForPriceGroup, priceGroup.Name);
		}
		
		/// <summary>
		/// A product counts as priced when it, or its parent product, has a price in the group, so
		/// a variant with no price of its own qualifies through its parent. Virtual, so subclasses
		/// can replace the rule.
		/// </summary>
		protected virtual Func<Product, bool> HasPriceForPriceGroup(Guid priceGroupGuid)
		{
			return x => x.ProductPrices.Any(price => price.Price.PriceGroup.Guid == priceGroupGuid) ||
						(x.ParentProduct != null && x.ParentProduct.ProductPrices.Any(price => price.Price.PriceGroup.Guid == priceGroupGuid));
		}

        /// <summary>
        /// Builds the responses in a fixed order: successes, then not-found failures, then
        /// validation errors for products with no price in the price group named in the message.
        /// </summary>
        private static List<OperationResponse> GetAddOrderLinesOperationResponse(IEnumerable<Guid> addedProducts, PurchaseOrder order, IEnumerable<Guid> notFoundProducts, IEnumerable<Guid> productsWithoutPriceForPriceGroup, string priceGroupName)
		{
			var responses = new List<OperationResponse>();
			
			responses.AddRange(addedProducts.Select(guid => new OperationResponse
				{
					Guid = guid,
					Message = $"Product with GUID {guid} was added to order {order.Guid}.",
					StatusCode = OperationResponseStatusCode.Success.ToString()
				}))
				;
			
			responses.AddRange(notFoundProducts.Select(guid => new OperationResponse
				{
					Guid = guid,
					Message = $"Product with GUID {guid} was not found.",
					StatusCode = OperationResponseStatusCode.Fail.ToString()
				}))
			;
			
			responses.AddRange(productsWithoutPriceForPriceGroup.Select(guid => new OperationResponse
				{
					Guid = guid,
					Message = $"Product with GUID {guid} does not have a price for PriceGroup {priceGroupName}.",
					StatusCode = OperationResponseStatusCode.ValidationError.ToString()
				}));

			return responses;
		}

		/// <summary>
		/// Runs the add-to-basket pipeline once per product with quantity 1 and takes the line from
		/// its response. The audit entry is added whether or not the line was attached.
		/// </summary>
		private void AddOrderLineToOrder(IEnumerable<Product> products, PurchaseOrder order, PriceGroup priceGroup, Shipment defaultShipment)
		{
			foreach (Product product in products)
			{
				var orderLine = ExecuteAddToBasketPipeline(order, priceGroup, product, 1);

				if (defaultShipment != null)
				{
					order.AddOrderLine(orderLine);
				}

				var auditEntry = new OrderStatusAudit
				{
					NewOrderStatus = order.OrderStatus,
					PurchaseOrder = order,
					Message = "New order line added: " + orderLine.ProductName + ".",
					CreatedOn = SystemClock.UtcNow.UtcDateTime
				};
				order.AddOrderStatusAudit(auditEntry);
			}
		}

		/// <summary>
		/// Applies the same change set to several orders at once. Each order gets its own deep copy
		/// of the request body as a dictionary, and UpdateBuiltInProperties catches failures per
		/// order, so one failing order yields a ValidationError response while the others still go
		/// through. Requested Guids with no order produce no response.
		/// </summary>
		public IReadOnlyCollection<OperationResponse> Update(UpdateOrdersRequest request)
		{
			if (request == null)
			{
				throw new ArgumentNullException("The request cannot be null.");
			}

			if (request.OrderGuids == null)
			{
				throw new ArgumentNullException("You must select orders to update.");
			}

			var purchaseOrders = QueryBuilder.GetQuery<PurchaseOrder>()
				.Where(order => request.OrderGuids.Contains(order.Guid))
				.ToArray();

			return purchaseOrders
				.Select(purchaseOrder => UpdateBuiltInProperties(purchaseOrder, request.Request.DeepClone().ToDictionary()))
				.ToArray();
		}
		
		/// <summary>
		/// Changes the quantity or list price of one line on an editable order, saves, and returns
		/// the changed entity. The line is looked up by both its own Guid and the order's Guid, so
		/// a line from another order counts as not found.
		/// </summary>
		public virtual OrderLine Update(UpdateOrderLineRequest request)
		{
			if (request == null)
			{
				throw new ArgumentNullException("The request cannot be null.");
			}
			
			var order = AuthorizeAndLoadOrder(request.OrderGuid, true);
			
			var orderLine = OrderLineRepository.SingleOrDefault(x => x.Guid == request.OrderLineGuid && x.PurchaseOrder.Guid == order.Guid);
			if (orderLine == null)
			{
				throw new NotFoundException($"Order line not found on order. OrderGuid: {request.OrderGuid}, OrderLineGuid: {request.OrderLineGuid}");
			}

			UpdateOrderLineProperties(orderLine, request.Body);

			SaveOrderPipeline.Execute(order);
			return orderLine;
		}

		/// <summary>
		/// Applies billing field changes from the request body to an editable order, saves it, and
		/// returns the billing address entity.
		/// </summary>
		public OrderAddress UpdateBilling(UpdateBillingRequest request)
		{
			if (request == null)
			{
				throw new ArgumentNullException("The request cannot be null.");
			}
			
			var order = AuthorizeAndLoadOrder(request.OrderGuid, true);

			UpdateBillingProperties(order, request.Body);

			SaveOrderPipeline.Execute(order);
			return order.BillingAddress;
		}
		
		/// <summary>
		/// Applies shipment field changes to an editable order and returns its first shipment. With
		/// no shipment, no field is changed, the order is still saved, and null is returned.
		/// </summary>
		public Shipment UpdateShipment(UpdateShipmentRequest request)
		{
			if (request == null)
			{
				throw new ArgumentNullException("The request cannot be null.");
			}
			
			var order = AuthorizeAndLoadOrder(request.OrderGuid, true);

			UpdateShipmentProperties(order, request.Body);

			SaveOrderPipeline.Execute(order);
			return order.Shipments.FirstOrDefault();
		}

		/// <summary>
		/// Each Consume call handles one key of the body. Text fields read the token's "value" and
		/// are written to the first shipment or its address; country and shipping method take a
		/// Guid from the "selected" array instead.
		/// </summary>
		protected virtual void UpdateShipmentProperties(PurchaseOrder order, Dictionary<string, JToken> request)
		{
			// An order without shipments is left unchanged; every handler below relies on First()
			// finding a shipment.
			if (order.Shipments.FirstOrDefault() == null)
				return;
			
			// name
			request.Consume("firstName", field =>
			{
				order.Shipments
					.First()
					.ShipmentAddress
					.FirstName = field["value"].ToString();
			});
			
			// lastName
			request.Consume("lastName", field =>
			{
				order.Shipments
					.First()
					.ShipmentAddress
					.LastName = field["value"].ToString();
			});

			// email
			request.Consume("email", field =>
            {
                order.Shipments
                    .First()
                    .ShipmentAddress
                    .EmailAddress = field["value"].ToString();
            });

            // phone
            request.Consume("phoneNumber", field =>
            {
                order.Shipments
                    .First()
                    .ShipmentAddress
                    .PhoneNumber = field["value"].ToString();
            });

            // Mobile phone
            request.Consume("mobilePhoneNumber", field =>
            {
                order.Shipments
                    .First()
                    .ShipmentAddress
                    .MobilePhoneNumber = field["value"].ToString();
            });

            // lineOne
            request.Consume("lineOne", field =>
			{
				order.Shipments
					.First()
					.ShipmentAddress
					.Line1 = field["value"].ToString();
			});

			// lineTwo
			request.Consume("lineTwo", field =>
			{
				order.Shipments
					.First()
					.ShipmentAddress
					.Line2 = field["value"].ToString();
			});

			// postalCode
			request.Consume("postalCode", field =>
			{
				order.Shipments
					.First()
					.ShipmentAddress
					.PostalCode = field["value"].ToString();
			});

			// city
			request.Consume("city", field =>
			{
				order.Shipments
					.First()
					.ShipmentAddress
					.City = field["value"].ToString();
			});

			// state
			request.Consume("state", field =>
            {
                order.Shipments
                    .First()
                    .ShipmentAddress
                    .State = field["value"].ToString();
            });

            // attention
            request.Consume("attention", field =>
            {
                order.Shipments
                    .First()
                    .ShipmentAddress
                    .Attention = field["value"].ToString();
            });


            // company name
            request.Consume("companyName", field =>
            {
                order.Shipments
                    .First()
                    .ShipmentAddress
                    .CompanyName = field["value"].ToString();
            });


            // Country
            request.Consume("country", field =>
			{
				// Only the first entry of the "selected" array is used; an empty array passes a
				// null Guid on to UpdateShipmentCountry.
				var countryGuid = field["selected"].FirstOrDefault()?.ToObject<Guid>();

				UpdateShipmentCountry(order, countryGuid);
			});

			// Shipment name
			request.Consume("shipmentName", field =>
            {
                order.Shipments
                    .First()
                    .ShipmentName = field["value"].ToString();
            });

            // deliveryNote
            request.Consume("deliveryNote", field =>
            {
                order.Shipments
                    .First()
                    .DeliveryNote = field["value"].ToString();
            });

            // trackAndTrace
            request.Consume("trackAndTrace", field =>
            {
                order.Shipments
                    .First()
                    .TrackAndTrace = field["value"].ToString();
            });

			// shippingMethod
			request.Consume("shippingMethod", field =>
			{
				// Same selection rule as the country: first entry only, null when the array is
				// empty.
				var shippingMethodGuid = field["selected"].FirstOrDefault()?.ToObject<Guid>();

				UpdateShipmentShippingMethod(order, shippingMethodGuid);
			});
        }

		/// <summary>
		/// Replaces the shipping method of the first shipment. An unknown Guid throws
		/// ValidationException and leaves the shipment unchanged. Virtual, so subclasses can change
		/// the lookup.
		/// </summary>
		protected virtual void UpdateShipmentShippingMethod(PurchaseOrder order, Guid? shippingMethodGuid)
		{
			var shippingMethod = ShippingMethodRepository.SingleOrDefault(x => x.Guid == shippingMethodGuid);
			if (shippingMethod == null)
			{
				throw new ValidationException($"Could not find shipping method with GUID: {shippingMethodGuid}");
			}
			
			order.Shipments.First().ShippingMethod = shippingMethod;
		}

		/// <summary>
		/// Billing counterpart of UpdateShipmentProperties. The "note" key is stored on the order
		/// itself rather than on the address.
		/// </summary>
		protected virtual void UpdateBillingProperties(PurchaseOrder order, Dictionary<string, JToken> request)
		{
			// name
			request.Consume("firstName", field =>
			{
				order.BillingAddress.FirstName = field["value"].ToString();
			});

			// lastName
			request.Consume("lastName", field =>
			{
				order.BillingAddress.LastName = field["value"].ToString();
			});

			// email
			request.Consume("email", field =>
            {
                order.BillingAddress.EmailAddress = field["value"].ToString();
            });

            // phone
            request.Consume("phoneNumber", field =>
            {
                order.BillingAddress.PhoneNumber = field["value"].ToString();
            });

            // Mobile phone
            request.Consume("mobilePhoneNumber", field =>
            {
                order.BillingAddress.MobilePhoneNumber = field["value"].ToString();
            });

            // lineOne
            request.Consume("lineOne", field =>
			{
				order.BillingAddress.Line1 = field["value"].ToString();
			});

			// lineTwo
			request.Consume("lineTwo", field =>
			{
				order.BillingAddress.Line2 = field["value"].ToString();
			});

			// postalCode
			request.Consume("postalCode", field =>
			{
				order.BillingAddress.PostalCode = field["value"].ToString();
			});

			// city
			request.Consume("city", field =>
			{
				order.BillingAddress.City = field["value"].ToString();
			});

			// state
			request.Consume("state", field =>
            {
                order.BillingAddress.State = field["value"].ToString();
            });

            // attention
            request.Consume("attention", field =>
            {
                order.BillingAddress.Attention = field["value"].ToString();
            });


            // company name
            request.Consume("companyName", field =>
            {
                order.BillingAddress.CompanyName = field["value"].ToString();
            });

            // Custom notes field
            request.Consume("note", field =>
            {
                order.Note = field["value"].ToString();
            });

            // Country
            request.Consume("country", field =>
			{
				// Takes the first selected Guid, or null when nothing is selected, and hands it to
				// UpdateBillingCountry.
				var countryGuid = field["selected"].FirstOrDefault()?.ToObject<Guid>();

				UpdateBillingCountry(order, countryGuid);
			});

        }

		/// <summary>
		/// Looks the country up by Guid; an unknown Guid throws ValidationException before the
		/// billing address is touched.
		/// </summary>
		protected virtual void UpdateBillingCountry(PurchaseOrder order, Guid? countryGuid)
		{
			var country = CountryRepository.SingleOrDefault(x => x.Guid == countryGuid);
			if (country == null)
			{
				throw new ValidationException($"Could not find country with GUID: {countryGuid}");
			}
			
			order.BillingAddress.Country = country;
		}

		/// <summary>
		/// Same lookup as UpdateBillingCountry, but the country goes to the first shipment's
		/// address.
		/// </summary>
		protected virtual void UpdateShipmentCountry(PurchaseOrder order, Guid? countryGuid)
		{
			var country = CountryRepository.SingleOrDefault(x => x.Guid == countryGuid);
			if (country == null)
			{
				throw new ValidationException($"Could not find country with GUID: {countryGuid}");
			}
			
			order.Shipments.First().ShipmentAddress.Country = country;
		}
		
        /// <summary>
        /// Handles only "quantity" and "listPrice". A value equal to the current one is ignored and
        /// adds no audit entry.
        /// </summary>
        protected virtual void UpdateOrderLineProperties(OrderLine orderLine, Dictionary<string, JToken> request)
		{
			var order = orderLine.PurchaseOrder;
			
			// quantity
			request.Consume("quantity", field =>
			{
				var quantity = field["value"].ToObject<int>();
				if (orderLine.Quantity != quantity)
				{
					// The audit message is built before the assignment so that it still holds the
					// old value; changing a quantity from 2 to 5 records "2 => 5".
					var auditEntry = new OrderStatusAudit
                    {
                        NewOrderStatus = order.OrderStatus,
                        PurchaseOrder = order,
                        Message = $"Changed quantity {orderLine.GetSku()} {orderLine.ProductName}: {orderLine.Quantity} => {quantity}",
                        CreatedOn = SystemClock.UtcNow.UtcDateTime
					};
					orderLine.Quantity = quantity;
					order.AddOrderStatusAudit(auditEntry);
				}
			});

			// price
			request.Consume("listPrice", field =>
			{
				// Same pattern as quantity; both the old and the new price go through
				// ToCurrencyAmount for the message.
				var price = field["value"].ToObject<decimal>();
				if (orderLine.Price != price)
				{
					var auditEntry = new OrderStatusAudit
					{
						NewOrderStatus = order.OrderStatus,
						PurchaseOrder = order,
						Message = "Changed price " + orderLine.GetSku() + " " + orderLine.ProductName + ": " + orderLine.Price.ToCurrencyAmount() + " => " + price.ToCurrencyAmount(),
						CreatedOn = SystemClock.UtcNow.UtcDateTime
					};
					orderLine.Price = price;
					order.AddOrderStatusAudit(auditEntry);
				}
			});
        }

        /// <summary>
        /// Returns the billing address as a one-item list after a view-only check; the mapped
        /// address also carries the order note.
        /// </summary>
        public virtual GetOrderResourceResponse<Address> GetOrderBilling(GetOrderResourceRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var order = AuthorizeAndLoadOrder(request.OrderGuid);

            return new GetOrderResourceResponse<Address>
            {
                Items = new[] {MapTo(order.BillingAddress, order)}
            };
        }

        /// <summary>
        /// Lists an order's discounts, newest first. TotalCount counts every discount on the order,
        /// taken before the search term; ResultCount is the count Paginate reports after searching.
        /// The order's currency code is returned with them, or null when the order has no billing
        /// currency.
        /// </summary>
        public virtual GetOrderResourceResponse<Discount> GetOrderDiscounts(GetOrderResourceRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var order = AuthorizeAndLoadOrder(request.OrderGuid);

            var query = QueryBuilder.GetQuery<ZenvaLix.EntitiesV2.Discount>().Where(x => x.PurchaseOrder.Guid == order.Guid);

            var countFuture = query.ToFutureValue(x => x.Count());

            query = ApplyDiscountsSearchTerm(query, request.SearchTerm);

            var pagination = query.OrderByDescending(x => x.CreatedOn).Paginate(request.StartAt, request.Limit);

            var resultSet = new GetOrderResourceResponse<Discount>
            {
                Items = pagination.Items.Select(m => new Discount
                {
                    Description = m.Description,
                    CampaignName = m.CampaignName,
                    CampaignItemName = m.CampaignItemName,
                    AmountOffTotal = m.AmountOffTotal,

                    CreatedBy = m.CreatedBy,
                    CreatedOn = m.CreatedOn,
                    ModifiedBy = m.ModifiedBy,
                    ModifiedOn = m.ModifiedOn,

                    Guid = m.Guid,
                    Id = m.Id
                }).ToArray(),
                TotalCount = countFuture.Value,
                ResultCount = pagination.TotalCount,
                CurrencyISOCode = order.BillingCurrency?.ISOCode
            };

            return resultSet;
        }

        /// <summary>
        /// Adds a manual discount to an editable order and audits it. AmountOffTotal must be set,
        /// since reading Value of an empty nullable throws InvalidOperationException.
        /// </summary>
        public CreateOrderDiscountResponse CreateOrderDiscount(CreateOrderDiscountRequest request)
        {
            if (request == null)
            {
                throw new ArgumentException(nameof(request));
            }

            var order = AuthorizeAndLoadOrder(request.OrderGuid, true);

            var discount = new ZenvaLix.EntitiesV2.Discount
            {
                CampaignName = request.CampaignName,
                Description = request.Description,
                AmountOffTotal = request.AmountOffTotal.Value,
                CampaignItemName = request.CampaignItemName,
                PurchaseOrder = order
            };

            // The discount is saved by itself before it is added to the order and before the order
            // pipeline runs.
            discount.Save();

            order.AddDiscount(discount);

            var auditEntry = new ZenvaLix.EntitiesV2.OrderStatusAudit
            {
                NewOrderStatus = order.OrderStatus,
                PurchaseOrder = order,
                Message = "Added Discount.",
                CreatedOn = SystemClock.UtcNow.UtcDateTime
            };

            order.AddOrderStatusAudit(auditEntry);

            SaveOrderPipeline.Execute(order);

            return new CreateOrderDiscountResponse { OrderDiscountGuid = discount.Guid };
        }

        /// <summary>
        /// Lists non-deleted price groups in the order's billing currency, the groups AddOrderLines
        /// can price new lines from. TotalCount is counted before the search term, ResultCount
        /// after it.
        /// </summary>
        public GetOrderResourceResponse<ZenvaLix.Transactions.Orders.Models.PriceGroup> GetOrderPriceGroups(GetOrderResourceRequest request)
        {
            var order = AuthorizeAndLoadOrder(request.OrderGuid);

            var query =
                QueryBuilder.GetQuery<ZenvaLix.EntitiesV2.PriceGroup>()
                    .Where(x => x.Currency.Guid == order.BillingCurrency.Guid && !x.Deleted);

            var countFuture = query.ToFutureValue(x => x.Count());

            query = ApplyPriceGroupsSearchTerm(query, request.SearchTerm);

            var pagination =
                query.Select(priceGroup => new ZenvaLix.Transactions.Orders.Models.PriceGroup() { Name = priceGroup.Name, Guid = priceGroup.Guid })
                    .Paginate(request.StartAt, request.Limit);

            var resultSet = new GetOrderResourceResponse<ZenvaLix.Transactions.Orders.Models.PriceGroup>
            {
                Items = pagination.Items.ToArray(),
                TotalCount = countFuture.Value,
                ResultCount = pagination.TotalCount,
            };

            return resultSet;
        }

        /// <summary>
        /// A blank or null term leaves the query unchanged; otherwise the name must contain the
        /// term, which NHibernate turns into a LIKE condition.
        /// </summary>
        private IQueryable<PriceGroup> ApplyPriceGroupsSearchTerm(IQueryable<PriceGroup> query, string searchTerm)
        {
            if (string.IsNullOrWhiteSpace(searchTerm))
            {
                return query;
            }

            return query.Where(x => x.Name.Contains(searchTerm));
        }

        /// <summary>
        /// Lists the order's audit trail, newest first. ResultCount holds the count of all audits
        /// on the order, taken before the search; TotalCount holds the count Paginate reports after
        /// it.
        /// </summary>
        public GetOrderResourceResponse<OrderStatusAudit> GetOrderAudits(GetOrderResourceRequest request)
        {
            var order = AuthorizeAndLoadOrder(request.OrderGuid);
            var query = QueryBuilder.GetQuery<ZenvaLix.EntitiesV2.OrderStatusAudit>().Where(ol => ol.PurchaseOrder.Guid == order.Guid);

            var countFuture = query.ToFutureValue(x => x.Count());

            query = ApplyAuditsSearchTerm(query, request.SearchTerm);

            var pagination =
                 query.OrderByDescending(m => m.CreatedOn).Paginate(request.StartAt, request.Limit);

            var resultSet = new GetOrderResourceResponse<OrderStatusAudit>
            {
                Items = pagination.Items.ToArray(),
                TotalCount = pagination.TotalCount,
                ResultCount = countFuture.Value
            };
            return resultSet;
        }

	    /// <summary>
	    /// Lists the order's payments without a sort order. As with audits, ResultCount is the
	    /// count before the search term and TotalCount is the count after it.
	    /// </summary>
	    public GetOrderResourceResponse<Payment> GetOrderPayments(GetOrderResourceRequest request)
	    {
		    var order = AuthorizeAndLoadOrder(request.OrderGuid);
		    var query = QueryBuilder.GetQuery<ZenvaLix.EntitiesV2.Payment>()
			    				.Where(ol => ol.PurchaseOrder.Guid == order.Guid);

			var countFuture = query.ToFutureValue(x => x.Count());

		    query = ApplyPaymentsSearchTerm(query, request.SearchTerm);

		    var pagination = query.Paginate(request.StartAt, request.Limit);

		    var resultSet = new GetOrderResourceResponse<Payment>
		    {
			    Items = pagination.Items.ToArray(),
			    TotalCount = pagination.TotalCount,
			    ResultCount = countFuture.Value
		    };

		    return resultSet;
	    }
		
        /// <summary>
        /// Removes discounts by Guid from an editable order, adding one audit entry per discount.
        /// Successes are reported first, then one failure per distinct unmatched Guid, and the
        /// order is saved in every case.
        /// </summary>
        public List<OperationResponse> DeleteDiscounts(DeleteDiscountRequest request)
        {
            var order = PurchaseOrderRepository.SingleOrDefault(x => x.Guid == request.OrderGuid);

            if (!SecurityService.CanEditPurchaseOrder(order))
            {
                throw new UnauthorizedException($"Current user does not have permission to edit the order. OrderGuid: {request.OrderGuid}");
            }

            if (!order.OrderStatus.AllowOrderEdit)
            {
                throw new ValidationException("An order with status " + order.OrderStatus.Name + " cannot be edited.");
            }

            var deletedDiscountLines = new List<Guid>();

            // Copied into a list so the loop does not walk the collection that RemoveDiscount
            // changes.
            var allDiscountLines = order.Discounts.Where(x => request.DiscountGuids.Contains(x.Guid)).ToList();

            foreach (var discountline in allDiscountLines)
            {
                deletedDiscountLines.Add(discountline.Guid);
                order.RemoveDiscount(discountline);

                order.AddOrderStatusAudit(new OrderStatusAudit()
                {
                    NewOrderStatus = order.OrderStatus,
                    Message = $"Deleted discount {discountline.CampaignName} {discountline.CampaignItemName}. Value {discountline.AmountOffTotal.ToCurrencyAmount()}.",
                    PurchaseOrder = order,
                    CreatedOn = SystemClock.UtcNow.UtcDateTime
                });
            }

            var operationResponses = new List<OperationResponse>();
            operationResponses.AddRange(deletedDiscountLines.Select(guid => new OperationResponse
            {
                Guid = guid,
                Message = $"Discount with GUID {guid} was removed from order {order.Guid}.",
                StatusCode = OperationResponseStatusCode.Success.ToString()
            }));

            operationResponses.AddRange(request.DiscountGuids.Except(deletedDiscountLines).Select(guid => new OperationResponse
            {
                Guid = guid,
                Message = $"Discount with GUID {guid} was not found on order {order.Guid}.",
                StatusCode = OperationResponseStatusCode.Fail.ToString()
            }));

            SaveOrderPipeline.Execute(order);

            return operationResponses;
        }

        /// <summary>
        /// Adds a free-text audit note. The order is loaded with view rights only and edit rights
        /// are checked separately, so notes can be added to orders whose status blocks editing.
        /// </summary>
        public CreateOrderAuditResponse CreateOrderAudit(CreateOrderAuditRequest request)
        {
            if (request == null)
            {
                throw new ArgumentException(nameof(request));
            }

            var order = AuthorizeAndLoadOrder(request.OrderGuid);

            if (!SecurityService.CanEditPurchaseOrder(order))
            {
                throw new UnauthorizedException($"User is not authorized to edit order with GUID: {order.Guid}");
            }

            var auditEntry = new ZenvaLix.EntitiesV2.OrderStatusAudit
            {
                NewOrderStatus = order.OrderStatus,
                Message = request.Message,
                PurchaseOrder = order,
            };

            order.AddOrderStatusAudit(auditEntry);

            SaveOrderPipeline.Execute(order);

            return new CreateOrderAuditResponse {AuditGuid = auditEntry.Guid};
        }

        /// <summary>
        /// Lists the order's shipments, projected to the response model inside the query so address
        /// and shipping method fields come straight from the database. TotalCount is counted before
        /// the search term, ResultCount after it.
        /// </summary>
        public GetOrderResourceResponse<ZenvaLix.Transactions.Orders.Models.Shipment> GetOrderShipments(GetOrderResourceRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var order = AuthorizeAndLoadOrder(request.OrderGuid);

            var query = QueryBuilder.GetQuery<ZenvaLix.EntitiesV2.Shipment>().Where(x => x.PurchaseOrder.Guid == order.Guid);

            var countFuture = query.ToFutureValue(x => x.Count());

            query = ApplyShipmentsSearchTerm(query, request.SearchTerm);

            var pagination = query.Select(shipment => new ZenvaLix.Transactions.Orders.Models.Shipment
            {
                FirstName = shipment.ShipmentAddress.FirstName,
                LastName = shipment.ShipmentAddress.LastName,
                Attention = shipment.ShipmentAddress.Attention,
                City = shipment.ShipmentAddress.City,
                Country = shipment.ShipmentAddress.Country,
                CreatedOn = shipment.CreatedOn,
                DeliveryNotes = shipment.DeliveryNote,
                Email = shipment.ShipmentAddress.EmailAddress,
                Guid = shipment.Guid,
                Line1 = shipment.ShipmentAddress.Line1,
                Line2 = shipment.ShipmentAddress.Line2,
                State = shipment.ShipmentAddress.State,
                CompanyName = shipment.ShipmentAddress.CompanyName,
                CreatedBy = shipment.CreatedBy,
                PhoneNumber = shipment.ShipmentAddress.PhoneNumber,
                PostalCode = shipment.ShipmentAddress.PostalCode,
                ShipmentName = shipment.ShipmentName,
                Id = shipment.ShipmentId,
                ShippingMethod = new SelectableField { Guid = shipment.ShippingMethod.Guid, Name = shipment.ShippingMethod.Name },
                MobilePhoneNumber = shipment.ShipmentAddress.MobilePhoneNumber,
                TrackAndTrace = shipment.TrackAndTrace,
            }).Paginate(request.StartAt, request.Limit);

            var resultSet = new GetOrderResourceResponse<ZenvaLix.Transactions.Orders.Models.Shipment>
            {
                Items = pagination.Items.ToArray(),
                TotalCount = countFuture.Value,
                ResultCount = pagination.TotalCount
            };
            return resultSet;
        }

        /// <summary>
        /// A blank term returns the query unchanged; otherwise a shipment matches when its name,
        /// shipping method name, delivery note or tracking text contains the term.
        /// </summary>
        private IQueryable<Shipment> ApplyShipmentsSearchTerm(IQueryable<Shipment> query, string searchTerm)
        {
            if (string.IsNullOrWhiteSpace(searchTerm))
            {
                return query;
            }

            return query.Where(x => x.ShipmentName.Contains(searchTerm) || x.ShippingMethod.Name.Contains(searchTerm) ||
                                    x.DeliveryNote.Contains(searchTerm) || x.TrackAndTrace.Contains(searchTerm));
        }
        /// <summary>
        /// A blank term returns the query unchanged; otherwise the campaign name, campaign item
        /// name or description must contain the term.
        /// </summary>
        private IQueryable<ZenvaLix.EntitiesV2.Discount> ApplyDiscountsSearchTerm(IQueryable<ZenvaLix.EntitiesV2.Discount> query, string searchTerm)
        {
            if (string.IsNullOrWhiteSpace(searchTerm))
            {
                return query;
            }

            return query.Where(x => x.CampaignName.Contains(searchTerm) || x.CampaignItemName.Contains(searchTerm) ||
                                    x.Description.Contains(searchTerm));
        }

        /// <summary>
        /// A blank term returns the query unchanged; otherwise the audit message or the name of its
        /// new status must contain the term.
        /// </summary>
        private IQueryable<ZenvaLix.EntitiesV2.OrderStatusAudit> ApplyAuditsSearchTerm(IQueryable<ZenvaLix.EntitiesV2.OrderStatusAudit> query, string searchTerm)
        {
            if (string.IsNullOrWhiteSpace(searchTerm))
            {
                return query;
            }

            return query.Where(x => x.Message.Contains(searchTerm) || x.NewOrderStatus.Name.Contains(searchTerm));
        }

	    /// <summary>
	    /// A blank term returns the query unchanged; otherwise the payment reference id or payment
	    /// method name must contain the term.
	    /// </summary>
	    private IQueryable<ZenvaLix.EntitiesV2.Payment> ApplyPaymentsSearchTerm(IQueryable<ZenvaLix.EntitiesV2.Payment> query, string searchTerm)
	    {
		    if (string.IsNullOrWhiteSpace(searchTerm))
		    {
			    return query;
		    }

		    return query.Where(x => x.ReferenceId.Contains(searchTerm) || x.PaymentMethod.Name.Contains(searchTerm));
	    }

		/// <summary>
		/// Lists an order's lines with view rights only. An empty order Guid returns an empty
		/// result without querying; otherwise only TotalCount is filled, from Paginate.
		/// </summary>
		public virtual GetOrderResourceResponse<ZenvaLix.Transactions.Orders.Models.OrderLine> GetOrderLines(GetOrderResourceRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            
            if (request.OrderGuid == Guid.Empty)
	            return new GetOrderResourceResponse<ZenvaLix.Transactions.Orders.Models.OrderLine>()
	            {
		            Items = new ZenvaLix.Transactions.Orders.Models.OrderLine[] { },
		            TotalCount = 0,
		            ResultCount = 0
	            };
            
            var order = QueryBuilder.GetQuery<PurchaseOrder>()
                                 .Where(order => order.Guid == request.OrderGuid)
                                 .FirstOrDefault();

            if (order == null)
            {
                throw new NotFoundException($"Order not found. OrderGuid: {request.OrderGuid}");
            }

            if (!SecurityService.CanViewOrders(order.ProductCatalogGroup))
            {
                throw new UnauthorizedException($"User is not authorized to access order with GUID: {request.OrderGuid}");
            }

            var pagination = QueryBuilder.GetQuery<OrderLine>()
                                         .Where(ol => ol.PurchaseOrder.Guid == order.Guid)
                                         .Paginate(request.StartAt, request.Limit);

            var resultSet = new GetOrderResourceResponse<ZenvaLix.Transactions.Orders.Models.OrderLine>
            {
                Items = pagination.Items.Select(MapTo).ToArray(),
                TotalCount = pagination.TotalCount,
                CurrencyISOCode = order.BillingCurrency.ISOCode,
            };

            return resultSet;
        }

        /// <summary>
        /// Returns null both for an empty order Guid and for a line Guid not on the order, since
        /// MapTo maps null to null; a missing order still throws NotFoundException.
        /// </summary>
        public virtual ZenvaLix.Transactions.Orders.Models.OrderLine GetOrderLine(GetOrderLineRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            
            if (request.OrderGuid == Guid.Empty)
	            return null;

            var orderLine =
                AuthorizeAndLoadOrder(request.OrderGuid).OrderLines.FirstOrDefault(
                  f => f.Guid == request.OrderLineGuid);
            
            return MapTo(orderLine);
        }

        /// <param name="authorizeForEdit">Set to true, if order should also be checked for editable statuses. Default should be false allowing 'read/view' only access to orders</param>
        private PurchaseOrder AuthorizeAndLoadOrder(Guid orderGuid, bool authorizeForEdit = false)
        {
            // Shared gate for single-order calls: a missing order throws NotFoundException, and
            // missing view rights on its store throw UnauthorizedException.
            var order = PurchaseOrderRepository.SingleOrDefault(x => x.Guid == orderGuid);
            if (order == null)
            {
                throw new NotFoundException($"Order not found. OrderGuid: {orderGuid}");
            }

            if (!SecurityService.CanViewOrders(order.ProductCatalogGroup))
            {
                throw new UnauthorizedException($"User is not authorized to access order with GUID: {orderGuid}");
            }

	        // Edit mode adds two checks in this order: the user may edit this order, then the
	        // order's status allows editing. The second failure is a ValidationException rather
	        // than an authorization error.
	        if (authorizeForEdit)
	        {
				if (!SecurityService.CanEditPurchaseOrder(order))
				{
					throw new UnauthorizedException($"User is not authorized to edit order with GUID: {order.Guid}");
				}

				if (!order.OrderStatus.AllowOrderEdit)
				{
					throw new ValidationException("An order with status " + order.OrderStatus.Name + " cannot be edited.");
				}
	        }

            return order;
        }
        
        /// <summary>
        /// With no statuses and no dates, the list is limited to orders in the cached menu
        /// statuses. Given statuses restrict by status Guid, and dates bound CreatedDate
        /// inclusively at either end. Supplying only a date drops the default status restriction,
        /// so orders in every status within that range are returned.
        /// </summary>
        private IQueryable<PurchaseOrder> ApplyFilters(IQueryable<PurchaseOrder> query, IReadOnlyCollection<Guid> statuses, DateTime? filterFrom, DateTime? filterTo)
        {
            if (statuses == null || !statuses.Any())
            {
                if (!filterFrom.HasValue && !filterTo.HasValue)
                {
                    // The ids are taken in memory from the cached statuses and passed into the
                    // query as a list.
                    var statusIds = this._renderOrderStatuses.Value.Select(x => x.Id);
                    return query.Where(o => statusIds.Contains(o.OrderStatus.OrderStatusId));
                }
            }

            if (statuses != null && statuses.Count > 0)
            {
                query = query.Where(o => statuses.Contains(o.OrderStatus.Guid));
            }

            // Both bounds are inclusive, so a to-value at midnight keeps orders created exactly
            // then and excludes those created later that day.
            if (filterFrom.HasValue && filterTo.HasValue)
            {
                query = query.Where(o => o.CreatedDate >= filterFrom.Value && o.CreatedDate <= filterTo.Value);
            }
            else if (filterFrom.HasValue)
            {
                query = query.Where(o => o.CreatedDate >= filterFrom.Value);
            }
            else if (filterTo.HasValue)
            {
                query = query.Where(o => o.CreatedDate <= filterTo.Value);
            }

            return query;
        }

        /// <summary>
        /// An order matches when the term appears in its order number, customer or billing names
        /// and emails, any payment reference id, or the text of its Guid; one match is enough.
        /// </summary>
        private IQueryable<PurchaseOrder> ApplySearchTerm(IQueryable<PurchaseOrder> query, string searchTerm)
        {
            //just return the query if no searchTerm passed
            if (string.IsNullOrWhiteSpace(searchTerm))
            {
                return query;
            }
            
            return query.Where(x =>
                x.OrderNumber.Contains(searchTerm) ||
                x.Customer.FirstName.ToLowerInvariant().Contains(searchTerm) ||
                x.Customer.LastName.ToLowerInvariant().Contains(searchTerm) ||
                x.Customer.EmailAddress.ToLowerInvariant().Contains(searchTerm) ||
                x.BillingAddress.FirstName.ToLowerInvariant().Contains(searchTerm) ||
                x.BillingAddress.LastName.ToLowerInvariant().Contains(searchTerm) ||
                x.BillingAddress.EmailAddress.ToLowerInvariant().Contains(searchTerm) ||
                x.Payments.Any(f => f.ReferenceId.Contains(searchTerm)) ||
                x.Guid.ToString().Contains(searchTerm)
            );
        }

        /// <summary>
        /// No order, or a current status without AllowUpdate, gives an empty list with limit 0.
        /// Without a configured next status, the choices are all AlwaysAvailable statuses except
        /// the current one, sorted by Sort; with one, they are the next status plus every
        /// AlwaysAvailable status, which can include the current one.
        /// </summary>
        private GetOrderStatusResponse GetAvailableOrderStatusCollection(PurchaseOrder purchaseOrder, int startAt, int limit)
        {
            if (purchaseOrder == null)
                return new GetOrderStatusResponse(Array.Empty<OrderStatusSlim>(),limit:0);
            
            var currentStatus = purchaseOrder.OrderStatus;
            if (!currentStatus.AllowUpdate)
                return new GetOrderStatusResponse(Array.Empty<OrderStatusSlim>(),limit:0);
            
            var query = QueryBuilder.GetQuery<OrderStatus>();
            
            if (currentStatus.NextOrderStatus == null) {
            	query = query.Where(o => o.OrderStatusId != currentStatus.OrderStatusId && o.AlwaysAvailable).OrderBy(o => o.Sort);
            } else {
            	query = query.Where(o => o.OrderStatusId == currentStatus.NextOrderStatus.OrderStatusId || o.AlwaysAvailable);
            }
     
            var pagination = query.Paginate(startAt, limit);
            
            return new GetOrderStatusResponse(pagination.Items.Select(MapTo).ToArray(), pagination.TotalCount);
        }

        private string GetOrderNumber(string name)
	    {
            // Auto-numbering needs a series name from the store; a blank name stops creation with
            // a ValidationException.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ValidationException("Auto generate only works, when order number series is set on the store");
            }

            return NumberSeriesService.GetNumber(name);
	    }
	    
		/// <summary>
		/// Maps a billing address to the response model, adding the order note and a fixed
		/// definition reference; a null address maps to null.
		/// </summary>
		private Address MapTo(OrderAddress address, PurchaseOrder order)
		{
			if (address == null)
				return null;

			return new Address
			{
				Attention = address.Attention,
				City = address.City,
				Country = address.Country,
				Guid = address.Guid,
				Line1 = address.Line1,
				Line2 = address.Line2,
				State = address.State,
				CompanyName = address.CompanyName,
				FirstName = address.FirstName,
				LastName = address.LastName,
				PhoneNumber = address.PhoneNumber,
				PostalCode = address.PostalCode,
                Note = order.Note,
                Email = address.EmailAddress,
                MobilePhoneNumber = address.MobilePhoneNumber,
                Definition = new SelectableField(){ Guid = new Guid("E3E0DA38-E242-45BA-9F95-82ACBFA77DE7"), Name = "OrderBillingDefinition" },
			};
		}
	    
        /// <summary>
        /// Maps a line to the response model; the currency code comes from the line's order, so the
        /// line must be attached to an order with a billing currency.
        /// </summary>
        private ZenvaLix.Transactions.Orders.Models.OrderLine MapTo(OrderLine orderLine)
        {
            if (orderLine == null)
            {
                return null;
            }

            return new ZenvaLix.Transactions.Orders.Models.OrderLine
            {
				Definition = new SelectableField() { Guid = new Guid("FFD3DBDB-3636-4A8F-851C-C85160E8E49E"), Name = "OrderLineDefinition" },
                Guid = orderLine.Guid,
                Name = orderLine.ProductName,
                Sku = orderLine.Sku,
                VariantSku = orderLine.VariantSku,
                ListPrice = orderLine.Price,
                Quantity = orderLine.Quantity,
                Total = orderLine.Total,
                Tax = orderLine.VAT,
                CurrencyIsoCode = orderLine.PurchaseOrder.BillingCurrency.ISOCode,
            };
        }

        /// <summary>
        /// OrderDate prefers CompletedDate and falls back to CreatedDate, marking either as UTC
        /// without converting it. Money totals become strings in invariant culture, so 1234.5 stays
        /// "1234.5" whatever the server culture, and missing totals stay null. A missing billing
        /// address yields a Customer of a single space.
        /// </summary>
        private Orders.Models.Order MapTo(PurchaseOrder order)
        {
            if (order == null)
                return null;
            
            return new Orders.Models.Order
            {
				Definition = new SelectableField() { Guid = new Guid("6D6D7911-3B95-4409-AF4B-FDDB6E66DFC4"), Name = "OrderDefinition" },
                Guid = order.Guid,
                OrderNumber = order.OrderNumber,                
                Customer = order.BillingAddress?.FirstName + " " + order.BillingAddress?.LastName,
                Email = order.BillingAddress?.EmailAddress,
                Store = order.ProductCatalogGroup?.Name, 
                Total = order.OrderTotal?.ToString(CultureInfo.InvariantCulture),
                OrderDate = order.CompletedDate == null ? DateTime.SpecifyKind(order.CreatedDate, DateTimeKind.Utc) : DateTime.SpecifyKind(order.CompletedDate.Value, DateTimeKind.Utc),
                OrderStatus = order.OrderStatus?.Name,
                Currency = order.BillingCurrency?.ISOCode, 
                DiscountTotal = order.DiscountTotal?.ToString(CultureInfo.InvariantCulture), 
                SubTotal = order.SubTotal?.ToString(CultureInfo.InvariantCulture), 
                TaxTotal = order.TaxTotal?.ToString(CultureInfo.InvariantCulture), 
                ShippingTotal = order.ShippingTotal?.ToString(CultureInfo.InvariantCulture), 
                PaymentTotal = order.PaymentTotal?.ToString(CultureInfo.InvariantCulture), 
                Editable = order.OrderStatus != null ? order.OrderStatus.AllowOrderEdit : false, 
                Id = order.Id,
            };
        }
        
        /// <summary>
        /// Keeps only name and Guid of a status; null maps to null.
        /// </summary>
        private OrderStatusSlim MapTo(OrderStatus orderStatus)
        {
            if (orderStatus == null)
            {
                return null;
            }

            return new OrderStatusSlim()
            {
                Name = orderStatus.Name,
                Guid = orderStatus.Guid
            };
        }

        /// <summary>
        /// A "status" key needs CanChangeOrderStatus, and any other key needs edit rights and an
        /// editable status. Only "status" is applied here. Every exception, from these checks, a
        /// disallowed status or a failed pipeline, is logged and returned as a ValidationError
        /// response carrying its message.
        /// </summary>
        private OperationResponse UpdateBuiltInProperties(PurchaseOrder order, Dictionary<string, JToken> request)
        {
            try
            {
	            if (request.ContainsKey("status") && !SecurityService.CanChangeOrderStatus(order))
	            {
		            throw new UnauthorizedException("Not authorized to change the order status of this order.");
	            }
	            
	            // These checks apply only when some key other than "status" is present, so a
	            // status-only change is allowed on orders whose status blocks editing.
	            if (request.Any(x => x.Key != "status") && !SecurityService.CanEditPurchaseOrder(order) )
                {
                    throw new UnauthorizedException("User is not authorized to edit order.");
                }
                
                if (request.Any(x => x.Key != "status") && !order.OrderStatus.AllowOrderEdit )
                {
                    throw new UnauthorizedException("User is not authorized to edit order.");
                }
                
                request.Consume("status", field =>
                {
                    // A missing value becomes Guid.Empty, which UpdateStatus accepts only if an
                    // allowed status has that Guid.
                    var status = field["value"]?.ToObject<Guid>() ?? Guid.Empty;
                    UpdateStatus(order, status);
                });

                // The save runs after any status pipeline in UpdateStatus; an Error result is
                // turned into an exception so the catch below reports it.
                var result = SaveOrderPipeline.Execute(order);
                if (result == PipelineExecutionResult.Error)
                    throw new Exception("Executing order pipeline failed");
            }
            catch (Exception e)
            {
                LoggingService.Error<OrderService>(e, "Failed to updated properties on order");
                return new OperationResponse() {Guid = order.Guid, Message = e.Message, StatusCode = OperationResponseStatusCode.ValidationError.ToString()}; 
            }

            return new OperationResponse() { Guid = order.Guid, StatusCode = OperationResponseStatusCode.Success.ToString()};
        }

        /// <summary>
        /// Pages through the allowed next statuses 30 at a time until the target is found or every
        /// page has been read. With 45 allowed statuses and the target absent, the first call
        /// returns 30 (start 30, total 45), the second returns 15 (start 45), and the loop stops.
        /// </summary>
        private void UpdateStatus(PurchaseOrder order, Guid newStatus)
        {
            int total, start = 0;
            bool hasStatus;

            do
            {
                var existingAvailable = GetAllowedStatusesExisting(new GetOrderStatusRequest(order.Guid, order.ProductCatalogGroup.Guid,start,30));
                total = existingAvailable.TotalCount;
                start += existingAvailable.OrderStatuses.Count;
                hasStatus = existingAvailable.OrderStatuses.Any(x => x.Guid == newStatus);
            } while (!hasStatus && total > start);
            
            if (!hasStatus)
                throw new ValidationException("Status is not allowed for the next status");

            // The old name is kept before the assignment so the audit message can show it.
            string currentOrderStatus = order.OrderStatus?.Name;
            
            order.OrderStatus =
                OrderStatusRepository.Select().FirstOrDefault(x => x.Guid == newStatus)
                ?? throw new NotFoundException("New order status not found");

            // Audited only when the new status asks for it; the message reads old name => new
            // name.
            if (order.OrderStatus.IncludeInAuditTrail)
            {
                var auditEntry = new OrderStatusAudit
                {
                    NewOrderStatus = order.OrderStatus,
                    PurchaseOrder = order,
                    Message = currentOrderStatus + " => " + order.OrderStatus?.Name + ".",
                    CreatedOn = SystemClock.UtcNow.UtcDateTime
                };

                order.AddOrderStatusAudit(auditEntry);
            }

			// A status may name a pipeline, built through PipelineFactory and run on the order at
			// once, before the save in UpdateBuiltInProperties; an Error result throws
			// PipelineException.
			if (string.IsNullOrEmpty(order.OrderStatus.Pipeline))
				return;

			var result = PipelineFactory.Create<PurchaseOrder>(order.OrderStatus.Pipeline).Execute(order);
			if (result == PipelineExecutionResult.Error)
				throw new PipelineException("Could not execute pipeline for status " + order.OrderStatus.Name);
        }
        
        private void ValidateOrderNumber(string orderNumber)
        {
            // Looks across all orders regardless of store, so a number used in any store is
            // rejected.
            var existingOrder = PurchaseOrderRepository.Select().FirstOrDefault(x => x.OrderNumber == orderNumber);
            if (existingOrder != null)
            {
                throw new ValidationException("An order with this number already exists");
            }
        }

        /// <summary>
        /// Builds the request, runs the add-to-basket pipeline, and returns the line the pipeline
        /// placed in the response.
        /// </summary>
        private OrderLine ExecuteAddToBasketPipeline(PurchaseOrder purchaseOrder, PriceGroup priceGroup,
			Product product, int quantity)
        {
			var basketRequest = GetAddToBasketPipelineArgs(purchaseOrder, priceGroup, product, quantity);

            AddToBasketPipeline.Execute(basketRequest);
            
            return basketRequest.Response.OrderLine;
        }

		private IPipelineArgs<AddToBasketRequest, AddToBasketResponse> GetAddToBasketPipelineArgs (PurchaseOrder purchaseOrder, PriceGroup priceGroup,
			Product product, int quantity) {
			// AddToExistingOrderLine is false, so each call asks the pipeline for a separate line
			// rather than adding to a matching one, and the quantity is passed through as given.
			var args = new AddToBasketPipelineArgs(
				new AddToBasketRequest(true)
				{
					PriceGroup = priceGroup,
					Product = product,
					PurchaseOrder = purchaseOrder,
					Quantity = quantity,
					AddToExistingOrderLine = false,
					ExecuteBasketPipeline = false
				},
				new AddToBasketResponse());

			args.Request.Properties["FromZenvalix"] = false;
			return args;
		}
    }
}
