namespace ZenvaLix.Transactions
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Globalization;
    using System.Linq;
    using System.Net.Mail;
    using Extensions;
    using Pipelines;
    using Pipelines.AddAddress;
    using Pipelines.AddToBasket;
    using Pipelines.CreateShipment;
    using Pipelines.GetProduct;
    using Pipelines.RemoveShipment;
    using Pipelines.UpdateLineItem;
    using Runtime;
    using Payments;
    using Transactions;
    using Xslt.Resources;
    using EntitiesV2;
    using Infrastructure;
    using Infrastructure.Components.Windsor;
    using Infrastructure.Globalization;
    using Web;
    using Remotion.Linq.Utilities;

    public class TransactionLibraryInternal
    {
        private readonly ILocalizationContext _localizationContext;
        private readonly ICatalogContext _catalogContext;
        private readonly Xslt.IClientContext _clientContext;
        private readonly IOrderContext _orderContext;
        private readonly INumberSeriesService _numberSeriesService;
        private readonly IOrderService _orderService;
        private readonly Payments.IPaymentMethodService _defaultPaymentMethodService;
        private readonly IEmailService _emailService;

        private readonly IPipeline<IPipelineArgs<GetProductRequest, GetProductResponse>> _getProductPipeline;
        private readonly IPipeline<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>> _addToBasketPipeline;
        private readonly IPipeline<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>> _updateLineItemPipeline;
        private readonly IPipeline<IPipelineArgs<CreateShipmentRequest, CreateShipmentResult>> _createShipmentPipeline;
        private readonly IPipeline<IPipelineArgs<RemoveShipmentRequest, RemoveShipmentResult>> _removeShipmentPipeline;
        private readonly IPipeline<IPipelineArgs<AddAddressRequest, AddAddressResult>> _addAddressPipeline;

        public TransactionLibraryInternal(ILocalizationContext localizationContext, ICatalogContext catalogContext, Xslt.IClientContext clientContext, IOrderContext orderContext, INumberSeriesService numberSeriesService, IOrderService orderService, Payments.IPaymentMethodService defaultPaymentMethodService, IEmailService emailService, IPipeline<IPipelineArgs<GetProductRequest, GetProductResponse>> getProductPipeline, IPipeline<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>> addToBasketPipeline, IPipeline<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>> updateLineItemPipeline, IPipeline<IPipelineArgs<CreateShipmentRequest, CreateShipmentResult>> createShipmentPipeline, IPipeline<IPipelineArgs<RemoveShipmentRequest, RemoveShipmentResult>> removeShipmentPipeline, IPipeline<IPipelineArgs<AddAddressRequest, AddAddressResult>> addAddressPipeline)
        {
            _localizationContext = localizationContext;
            _catalogContext = catalogContext;
            _clientContext = clientContext;
            _orderContext = orderContext;
            _numberSeriesService = numberSeriesService;
            _orderService = orderService;
            _defaultPaymentMethodService = defaultPaymentMethodService;
            _emailService = emailService;
            _getProductPipeline = getProductPipeline;
            _addToBasketPipeline = addToBasketPipeline;
            _updateLineItemPipeline = updateLineItemPipeline;
            _createShipmentPipeline = createShipmentPipeline;
            _removeShipmentPipeline = removeShipmentPipeline;
            _addAddressPipeline = addAddressPipeline;
        }

        [Mandatory]
        public IRequestPaymentUrl RequestPaymentUrl { get; set; }

        /// <summary>
        /// Determine if the active user has a basket
        /// </summary>
        /// <returns>True if there is a basket, otherwise false</returns>
        public virtual bool HasBasket()
        {
            return _orderContext.GetBasket(false) != null;
        }
        
        /// <summary>
        /// Returns the basket of the active user.
        /// </summary>
        /// <param name="create">If true a basket will be created of the user has no basket.</param>
        public virtual Basket GetBasket(bool create = false)
        {
            var basket = _orderContext.GetBasket(create);

            if (basket == null)
            {
                throw new ArgumentException(ErrorMessages.UserHasNoBasket);
            }

            return basket;
        }

        /// <summary>
        /// Create a new basket.
        /// </summary>
        /// <param name="catalogName">Name of the product catalog to create a new basket for.</param>
        public virtual Basket NewBasket(string catalogName)
        {
            var catalog = ProductCatalog.SingleOrDefault(x => x.Name == catalogName && !x.Deleted);

            if (catalog == null)
            {
                throw new ArgumentException(string.Format("Could not find a catalog named {0}.", catalogName));
            }

            if(catalog.PriceGroup == null)
            {
                throw new ConfigurationErrorsException(string.Format("Catalog {0} has no price group configured. Please configure the price group in Product Catalog / {0} on the common tab.", catalogName));
            }

            var basket = _orderContext.NewBasket(catalog.PriceGroup.Currency); // could return null if already engaged in an existing basket

            if (basket == null)
            {
                throw new ArgumentException(ErrorMessages.UserHasNoBasket);
            }

            return basket;
        }

        /// <summary>
        /// Retreives a purchase order by the order number.
        /// </summary>
        /// <param name="orderNumber">The Order Number to be retreived. Could also be the order GUID as this is compared as well.</param>
        /// <param name="validateForCurrentMember">Set this value to true if the purchase order should be validated for the current user. If the member validation fails, then an exception is thrown.</param>
        /// <returns>An order with the supplied order number.</returns>
        /// <exception cref="ArgumentException">Exception is thrown if no order is found, or if the <paramref name="validateForCurrentMember" /> is true and the found order does not belong to the currently logged in user.</exception>
        public virtual PurchaseOrder GetPurchaseOrder(string orderNumber, bool validateForCurrentMember = false)
        {
            _clientContext.AssertInProductCatalogGroupContext();

            if (validateForCurrentMember)
            {
                if (!_clientContext.IsLoggedIn)
                {
                    throw new ArgumentException(ErrorMessages.NoMemberLoggedOn);
                }
            }

            var orderGuid = ParseAsGuid(orderNumber);

            var availableOrders = from purchaseOrder in PurchaseOrder.All() //could be not completed orders
                                  where purchaseOrder.OrderNumber.Equals(orderNumber) || purchaseOrder.OrderGuid == orderGuid
                                  select purchaseOrder;

            var order = availableOrders.SingleOrDefault();

            if (order == null)
            {
                throw new ArgumentException(string.Format(ErrorMessages.PurchaseOrderNotFound, orderNumber));
            }

            if (validateForCurrentMember)
            {
                if (order.Customer != null) // The order is not validated due to a payment. Perhaps the order has no customer by that reason.
                {
                    if (order.Customer.MemberId != _clientContext.CurrentMemberId)
                    {
                        throw new ArgumentException(ErrorMessages.PurchaseOrderDoesNotBelongToMember);
                    }
                }
            }

            return order;
        }

        /// <summary>
        /// Retreives the purchase orders of the currently logged in member.
        /// </summary>
        /// <param name="statusName">The name of the order status to filter by; null for orders of any status.</param>
        /// <param name="allCatalogGroups">True for the orders of every store; false for the current store's only.</param>
        /// <returns>The member's orders.</returns>
        public virtual ICollection<PurchaseOrder> GetMemberOrderHistory(string statusName, bool allCatalogGroups)
        {
            if (!_clientContext.IsLoggedIn)
            {
                throw new ArgumentException(ErrorMessages.NoMemberLoggedOn);
            }

            var memberId = _clientContext.CurrentMemberId;
            var orders = PurchaseOrder.All().Where(x => x.Customer.MemberId == memberId);

            if (statusName != null)
                orders = orders.Where(x => x.OrderStatus.Name == statusName);

            if (!allCatalogGroups)
            {
                var productCatalogGroup = _catalogContext.CurrentCatalogGroup;
                orders = orders.Where(x => x.ProductCatalogGroup == productCatalogGroup);
            }

            return orders.ToList();
        }

        /// <summary>
        /// Retreives the purchase order by looking up a payment transaction id.
        /// </summary>
        /// <param name="paymentReferenceId">The payment reference id.</param>
        /// <returns>An order that the payment reference id was made towards.</returns>
        /// <exception cref="ArgumentException">Throws exception if no order is found using the payment reference id. Also throws an exception if there was no payment with the reference id.</exception>
        public virtual PurchaseOrder GetPurchaseOrderByPaymentReference(string paymentReferenceId)
        {
            var payment = (from p in Payment.All()
                           where p.ReferenceId == paymentReferenceId
                           select p).FirstOrDefault();


            if (payment == null || payment.PurchaseOrder == null)
            {
                throw new ArgumentException(string.Format(ErrorMessages.PurchaseOrderNotFound, paymentReferenceId));
            }

            return payment.PurchaseOrder;
        }

        /// <summary>
        /// The sku comes the backoffice and is the sku of the ProductFamily it doesn't include the color sku an such
        /// </summary>
        public virtual OrderLine AddToBasket(int quantity, string sku, string variantSku = null, decimal? unitPrice = null, PriceGroup priceGroup = null, bool addToExistingLine = true, bool executeBasketPipeline = true, IDictionary<string, object> properties = null)
        {
            var getProductResponse = new GetProductResponse();
            var getProductResult = _getProductPipeline.Execute(new GetProductPipelineArgs(new GetProductRequest(new ProductIdentifier(sku, variantSku)), getProductResponse));
            if (getProductResult == PipelineExecutionResult.Error)
            {
                throw new ArgumentException(string.Format(ErrorMessages.CouldNotFindProduct, sku));
            }

            var product = getProductResponse.Product;

            var renderingPriceGroup = priceGroup;
            if (renderingPriceGroup == null)
            {
                renderingPriceGroup = _catalogContext.CurrentPriceGroup;
            }

            var pipelineRequest = new AddToBasketRequest(true)
                {
                    PriceGroup = renderingPriceGroup,
                    Product = product,
                    PurchaseOrder = GetBasket(create: true).PurchaseOrder,
                    Quantity = quantity,
                    AddToExistingOrderLine = addToExistingLine,
                    ExecuteBasketPipeline = executeBasketPipeline
                };

            if(unitPrice != null)
            {
                pipelineRequest.UnitPrice = new Money(unitPrice.Value, renderingPriceGroup.Currency);
                pipelineRequest.Properties.Add(Constants.Transactions.HasCustomPrice, true);
            }

            if (properties != null)
            {
                foreach (var prop in properties)
                {
                    pipelineRequest.Properties.Add(prop.Key, prop.Value);
                }
            }

            var addToBasketResponse = new AddToBasketResponse();
            var result = _addToBasketPipeline.Execute(new AddToBasketPipelineArgs(pipelineRequest, addToBasketResponse));
                        

            if (result == PipelineExecutionResult.Error)
            {
                throw new ArgumentException(string.Format(ErrorMessages.CouldNotAddProductToBasket, product.Sku));
            }

            return addToBasketResponse.OrderLine;
        }

        public virtual OrderLine AddToBasket(string catalogName, int quantity, string sku, string variantSku = null, bool addToExistingLine = true, bool executeBasketPipeline = true)
        {
            var getProductResponse = new GetProductResponse();
            var getProductResult = _getProductPipeline.Execute(new GetProductPipelineArgs(new GetProductRequest(new ProductIdentifier(sku, variantSku)), getProductResponse));
            if (getProductResult == PipelineExecutionResult.Error)
            {
                throw new ArgumentException(string.Format(ErrorMessages.CouldNotFindProduct, sku));
            }

            var product = getProductResponse.Product;

            // The named catalog is looked up in the current store; the current catalog itself, or a
            // name not found there, keeps the current price group (which may be a chosen allowed one).
            var catalogContext = SiteContext.Current.CatalogContext;
            var catalog = ProductCatalog.FirstOrDefault(x => x.Name == catalogName && x.ProductCatalogGroup == catalogContext.CurrentCatalogGroup && !x.Deleted);

            var pipelineRequest = new AddToBasketRequest(true)
            {
                PriceGroup = catalog == null || catalog.PriceGroup == null || catalog == catalogContext.CurrentCatalog ? catalogContext.CurrentPriceGroup : catalog.PriceGroup,
                Product = product,
                PurchaseOrder = GetBasket(create: true).PurchaseOrder,
                Quantity = quantity,
                AddToExistingOrderLine = addToExistingLine,
                ExecuteBasketPipeline = executeBasketPipeline
            };

            var addToBasketResponse = new AddToBasketResponse();
            var result = _addToBasketPipeline.Execute(new AddToBasketPipelineArgs(pipelineRequest, addToBasketResponse));

            if (result == PipelineExecutionResult.Error)
            {
                throw new ArgumentException(string.Format(ErrorMessages.CouldNotAddProductToBasket, product.Sku));
            }

            return addToBasketResponse.OrderLine;
        }
        
        private static Guid ParseAsGuid(string orderNumber)
        {
            try
            {
                return new Guid(orderNumber);
            }
            catch
            {
                // The the order number is not a guid
                return Guid.NewGuid();
            }
        }

        /// <summary>
        /// Updates the quantity of an order line with a given id
        /// </summary>
        /// <param name="orderLineId">The id of the order line that has to be updated, e.g. 348109</param>
        /// <param name="newQuantity">The new quantity to be changed to, e.g. 10</param>
        public virtual void UpdateLineItemByOrderLineId(int orderLineId, int newQuantity)
        {
            var basket = _orderContext.GetBasket(create: true);

            var updateLineItemRequest = new UpdateLineItemRequest()
            {
                OrderLine = basket.PurchaseOrder.OrderLines.FirstOrDefault(x => x.OrderLineId== orderLineId),
                Quantity = newQuantity
            };
            var updateLineItemResponse = new UpdateLineItemResponse();

            _updateLineItemPipeline.Execute(new UpdateLineItemPipelineArgs(updateLineItemRequest, updateLineItemResponse));
        }

        /// <summary>
        /// Updates the quantity of a specific line item in the purchase order.
        /// </summary>
        /// <param name="lineItemIndex">Index of the line item to update.</param>
        /// <param name="newQuantity">The new quantity of the product.</param>
        /// <exception cref="PipelineExecutionException">Thrown if the pipeline fails.</exception>
        public virtual void UpdateLineItem(int lineItemIndex, int newQuantity)
        {
            var basket = _orderContext.GetBasket(create: true);

            var updateLineItemRequest = new UpdateLineItemRequest()
                {
                    OrderLine = basket.PurchaseOrder.OrderLines.ToList().ElementAtOrDefault(lineItemIndex),
                    Quantity = newQuantity
                };
            var updateLineItemResponse = new UpdateLineItemResponse();

            _updateLineItemPipeline.Execute(new UpdateLineItemPipelineArgs(updateLineItemRequest, updateLineItemResponse));
        }

        public virtual void DeleteLineItem(int lineItemIndex)
        {
            if (!HasBasket())
            {
                return;
            }

            var purchaseOrder = _orderContext.GetBasket(create: false).PurchaseOrder;

            var orderLine = purchaseOrder.OrderLines.ToList().ElementAtOrDefault(lineItemIndex);

            if (orderLine != null)
            {
                purchaseOrder.RemoveOrderLine(orderLine);
                purchaseOrder.Save();
            }
        }

        public virtual void ClearBasket()
        {
            SiteContext.Current.OrderContext.ClearBasketInformation();
        }

        /// <summary>
        /// Checkout.
        /// </summary>
        public virtual PurchaseOrder Checkout()
        {
            _clientContext.AssertHasBasket();

            var basket = SiteContext.Current.OrderContext.GetBasket(create: false);

            var checkoutResult = CallCheckoutPipeline(basket.PurchaseOrder);

            if (checkoutResult == null)
            {
                throw new Exception(string.Format(ErrorMessages.PipelineExecutionError, "Checkout"));
            }

            return checkoutResult;
        }

        private PurchaseOrder CallCheckoutPipeline(PurchaseOrder basketPurchaseOrder)
        {
            var checkoutResult =
                PipelineFactory.Create<PurchaseOrder>("Checkout")
                               .Execute(basketPurchaseOrder);

            if (checkoutResult == PipelineExecutionResult.Error)
            {
                return null;
            }

            return basketPurchaseOrder;
        }

        public virtual string AssignOrderNumber(string orderNumber = null)
        {
            _clientContext.AssertInProductCatalogGroupContext();
            var purchaseOrder = _orderContext.GetBasket(create: true).PurchaseOrder;

            var suggestedOrderNumber = orderNumber ??
                                       _numberSeriesService.GetNumber(
                                           purchaseOrder.ProductCatalogGroup.OrderNumberSerie.OrderNumberName);

            purchaseOrder.OrderNumber = suggestedOrderNumber;

            purchaseOrder.Save();

            return suggestedOrderNumber;
        }

        public virtual void ExecuteOrderPipeline(string pipelineName)
        {
            _clientContext.AssertHasBasket();

            var getProductResult =
                PipelineFactory.Create<PurchaseOrder>(pipelineName)
                               .Execute(
                                   SiteContext.Current.OrderContext.GetBasket(create: false)
                                              .PurchaseOrder);
            switch (getProductResult)
            {
                case PipelineExecutionResult.Success:
                case PipelineExecutionResult.Warning:
                    break;
                case PipelineExecutionResult.Error:
                    throw new PipelineException(string.Format(ErrorMessages.PipelineExecutionError, pipelineName));
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public virtual void ExecuteBasketPipeline()
        {
            ExecuteOrderPipeline("Basket");
        }

        public virtual void ChangeOrderStatus(string orderNumber, string newStatus)
        {
            var orderStatus = OrderStatus.SingleOrDefault(s => s.Name.Equals(newStatus));

            if (orderStatus == null)
            {
                return;
            }

            var clientIdentifierName = string.Empty;
            if (_clientContext.IsLoggedIn)
            {
                clientIdentifierName = _clientContext.CurrentMemberName;
            }

            var existingOrder = PurchaseOrder.SingleOrDefault(po => po.OrderNumber.Equals(orderNumber));

            _orderService.ChangeOrderStatus(existingOrder, orderStatus, clientIdentifierName);
        }

        public virtual void SetPurchaseOrderNote(string note)
        {
            _clientContext.AssertHasBasket();

            var purchaseOrder = _orderContext.GetBasket(create: false).PurchaseOrder;

            purchaseOrder.Note = note;

            purchaseOrder.Save();
        }
        
        public virtual void SetOrderProperty(int lineItemIndex, string key, string value)
        {
            _clientContext.AssertHasBasket();

            var purchaseOrder = _orderContext.GetBasket(create: false).PurchaseOrder;

            var orderLine = purchaseOrder.OrderLines.ToList().ElementAtOrDefault(lineItemIndex);

            if (orderLine == null)
            {
                throw new ArgumentException(string.Format(ErrorMessages.LineItemDoesNotExist, lineItemIndex));
            }

            orderLine[key] = value;

            purchaseOrder.Save();
        }

        public virtual void SetOrderProperty(string key, string value)
        {
            _clientContext.AssertHasBasket();

            var purchaseOrder = _orderContext.GetBasket(create: false).PurchaseOrder;

            purchaseOrder[key] = value;

            purchaseOrder.Save();
        }

        [Obsolete("CreateCustomerTask handles this automatically during checkout.")]
        public virtual void EditCustomer(string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber)
        {
            _clientContext.AssertInProductCatalogGroupContext();

            Customer customer;
            if (_clientContext.IsLoggedIn)
            {
                if (Customer.Exists(x => x.MemberId == _clientContext.CurrentMemberId))
                {
                    customer = Customer.ForMember(_clientContext.CurrentMemberId);
                }
                else
                {
                    customer = new Customer {MemberId = _clientContext.CurrentMemberId};
                }
            }
            else
            {
                if (!HasBasket())
                {
                    throw new Exception(ErrorMessages.CannotEditCustomer);
                }

                customer = _orderContext.GetBasket().PurchaseOrder.Customer;

                if (customer == null)
                {
                    customer = Customer.FirstOrDefault(x=>x.EmailAddress == emailAddress) ?? new Customer();
                }
            }

            customer.FirstName = firstName;
            customer.LastName = lastName;
            customer.EmailAddress = emailAddress;
            customer.PhoneNumber = phoneNumber;
            customer.MobilePhoneNumber = mobilePhoneNumber;

            customer.Save();

            if (HasBasket())
            {
                var order = _orderContext.GetBasket().PurchaseOrder;
                order.Customer = customer;

                order.Save();
            }
        }

        /// <summary>
        /// Edits the basket billing information.
        /// </summary>
        /// <param name="firstName">First name of the Billing OrderAddress.</param>
        /// <param name="lastName">Last name of the Billing OrderAddress.</param>
        /// <param name="emailAddress">E-mail address of the Billing OrderAddress.</param>
        /// <param name="phoneNumber">Phone number of the Billing OrderAddress.</param>
        /// <param name="mobilePhoneNumber">Mobile Phone number of the Billing OrderAddress.</param>
        /// <param name="company">Company of the Billing OrderAddress.</param>
        /// <param name="line1">Line 1 of the Billing OrderAddress.</param>
        /// <param name="line2">Line 2 of the Billing OrderAddress.</param>
        /// <param name="postalCode">Postal code of the Billing OrderAddress</param>
        /// <param name="city">City of the Billing OrderAddress.</param>
        /// <param name="state">State of the Billing OrderAddress.</param>
        /// <param name="attention">Attention of the Billing OrderAddress.</param>
        /// <param name="countryId">Country id of the Billing OrderAddress.</param>
        /// <exception cref="Exception">Exception is throws if a basket or purchase order cannot be found.</exception>
        public virtual void EditBillingInformation(string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber, string company, string line1, string line2, string postalCode, string city, string state, string attention, int countryId)
        {
            _clientContext.AssertHasBasket();

            var purchaseOrder = _orderContext.GetBasket().PurchaseOrder;

            var req = new AddAddressRequest
                          {
                              ExistingOrderAddress = purchaseOrder.GetBillingAddress(),
                              PurchaseOrder = purchaseOrder,
                              AddressName = "Billing",
                              Attention = attention,
                              City = city,
                              Company = company,
                              CountryId = countryId,
                              EmailAddress = emailAddress,
                              FirstName = firstName,
                              LastName = lastName,
                              Line1 = line1,
                              Line2 = line2,
                              MobilePhoneNumber = mobilePhoneNumber,
                              PhoneNumber = phoneNumber,
                              PostalCode = postalCode,
                              State = state
                          };

            var pipelineArgs = new AddAddressPipelineArgs(req, new AddAddressResult());

            _addAddressPipeline.Execute(pipelineArgs);

            purchaseOrder.BillingAddress = pipelineArgs.Response.OrderAddress;

            purchaseOrder.Save();
        }

        /// <summary>
        /// Edits the basket shipment information.
        /// </summary>
        /// <param name="firstName">First name of the OrderAddress.</param>
        /// <param name="lastName">Last name of the OrderAddress.</param>
        /// <param name="emailAddress">E-mail address of the OrderAddress.</param>
        /// <param name="phoneNumber">Phone number of the OrderAddress.</param>
        /// <param name="mobilePhoneNumber">Mobile Phone number of the OrderAddress.</param>
        /// <param name="company">Company of the OrderAddress.</param>
        /// <param name="line1">Line 1 of the OrderAddress.</param>
        /// <param name="line2">Line 2 of the OrderAddress.</param>
        /// <param name="postalCode">Postal code of the OrderAddress</param>
        /// <param name="city">City of the OrderAddress.</param>
        /// <param name="state">State of the OrderAddress.</param>
        /// <param name="attention">Attention of the OrderAddress.</param>
        /// <param name="countryId">Country id of the OrderAddress.</param>
        /// <exception cref="Exception">Exception is throws if a basket or purchase order cannot be found.</exception>
        public virtual void EditShipmentInformation(string addressName, string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber, string company, string line1, string line2, string postalCode, string city, string state, string attention, int countryId)
        {
            _clientContext.AssertHasBasket();

            var purchaseOrder = _orderContext.GetBasket().PurchaseOrder;
            
            var req = new AddAddressRequest
            {
                ExistingOrderAddress = purchaseOrder.GetShippingAddress(addressName),
                PurchaseOrder = purchaseOrder,
                AddressName = addressName,
                Attention = attention,
                City = city,
                Company = company,
                CountryId = countryId,
                EmailAddress = emailAddress,
                FirstName = firstName,
                LastName = lastName,
                Line1 = line1,
                Line2 = line2,
                MobilePhoneNumber = mobilePhoneNumber,
                PhoneNumber = phoneNumber,
                PostalCode = postalCode,
                State = state
            };

            var pipelineArgs = new AddAddressPipelineArgs(req, new AddAddressResult());

            _addAddressPipeline.Execute(pipelineArgs);
            
            if (purchaseOrder.Shipments.FirstOrDefault() == null)
            {
                var country = pipelineArgs.Response.OrderAddress.Country;
                var shippingMethod = _clientContext.CurrentProductCatalogGroup.GetAvailableShippingMethods(country).FirstOrDefault();

                if (shippingMethod == null)
                {
                    throw new ConfigurationErrorsException(String.Format("No shipping method configured for current store and selected country {0}. Please add at least one in Settings / Orders / Shipping Methods and enable it to ship to the country.", country.Name));
                }
                
                var request = new CreateShipmentPipelineArgs(new CreateShipmentRequest
                                                                 {
                                                                     ShippingMethod = shippingMethod,
                                                                     OverwriteExisting = false,
                                                                     PurchaseOrder = purchaseOrder,
                                                                     ShippingAddress = pipelineArgs.Response.OrderAddress
                                                                 }
                                                             , new CreateShipmentResult());

                _createShipmentPipeline.Execute(request);
            }

            purchaseOrder.Save();
        }

        /// <summary>
        /// Edits the basket shipment information.
        /// </summary>
        /// <param name="addressName">Unique name of this address. To be used later when retrieving it or when creating a shipment.</param>
        /// <param name="firstName">First name of the OrderAddress.</param>
        /// <param name="lastName">Last name of the OrderAddress.</param>
        /// <param name="emailAddress">E-mail address of the OrderAddress.</param>
        /// <param name="phoneNumber">Phone number of the OrderAddress.</param>
        /// <param name="mobilePhoneNumber">Mobile Phone number of the OrderAddress.</param>
        /// <param name="company">Company of the OrderAddress.</param>
        /// <param name="line1">Line 1 of the OrderAddress.</param>
        /// <param name="line2">Line 2 of the OrderAddress.</param>
        /// <param name="postalCode">Postal code of the OrderAddress</param>
        /// <param name="city">City of the OrderAddress.</param>
        /// <param name="state">State of the OrderAddress.</param>
        /// <param name="attention">Attention of the OrderAddress.</param>
        /// <param name="countryId">Country id of the OrderAddress.</param>
        /// <exception cref="Exception">Exception is throws if a basket or purchase order cannot be found.</exception>
        public virtual void EditCustomerAddress(string addressName, string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber, string company, string line1, string line2, string postalCode, string city, string state, string attention, int countryId)
        {
            Customer customer = null;
            if (HasBasket())
            {
                customer = _orderContext.GetBasket().PurchaseOrder.Customer;
            }
            else
            {
                if (_clientContext.IsLoggedIn)
                {
                    customer = Customer.ForMember(_clientContext.CurrentMemberId);
                }
            }

            if (customer == null)
            {
                throw new Exception(ErrorMessages.CannotEditAddress);
            }

            var address = customer.GetAddress(addressName) ?? new Address
                                                                  {
                                                                      Customer = customer,
                                                                      AddressName = addressName
                                                                  };

            address.FirstName = firstName;
            address.LastName = lastName;
            address.EmailAddress = emailAddress;
            address.PhoneNumber = phoneNumber;
            address.MobilePhoneNumber = mobilePhoneNumber;
            address.CompanyName = company;
            address.Line1 = line1;
            address.Line2 = line2;
            address.PostalCode = postalCode;
            address.City = city;
            address.State = state;
            address.Attention = attention;
            address.Country = Country.Get(countryId);

            address.Save();
        }

        public virtual void EditOrderAddress(string addressName, string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber, string company, string line1, string line2, string postalCode, string city, string state, string attention, int countryId)
        {
            _clientContext.AssertHasBasket();

            var purchaseOrder = _orderContext.GetBasket().PurchaseOrder;

            var orderAddress = purchaseOrder.GetAddress(addressName) ?? new OrderAddress{AddressName = addressName, PurchaseOrder = purchaseOrder};

            orderAddress.FirstName = firstName;
            orderAddress.LastName = lastName;
            orderAddress.CompanyName = company;
            orderAddress.Line1 = line1;
            orderAddress.Line2 = line2;
            orderAddress.PostalCode = postalCode;
            orderAddress.City = city;
            orderAddress.State = state;
            orderAddress.Attention = attention;
            orderAddress.EmailAddress = emailAddress;
            orderAddress.PhoneNumber = phoneNumber;
            orderAddress.MobilePhoneNumber = mobilePhoneNumber;
            orderAddress.Country = Country.All().Where(x => x.CountryId == countryId).Single();

            orderAddress.Save();
        }

        /// <summary>
        /// Gets the Customer of the currently logged in member or basket.
        /// </summary>
        /// <returns>The Customer linked to the purchase order. Could also be the customer if the order is null, but the member is logged in.</returns>
        /// <exception cref="Exception">Exception is thrown if user is not logged in and doesn't have a basket.</exception>
        public virtual Customer GetCurrentCustomer()
        {
            if (!_clientContext.IsLoggedIn && !HasBasket())
            {
                throw new Exception(ErrorMessages.NoMemberLoggedOn + ErrorMessages.NoBasketExists);
            }

            var customer = (_clientContext.IsLoggedIn) ? Customer.ForMember(_clientContext.CurrentMemberId) : _orderContext.GetBasket().PurchaseOrder.Customer;

            return customer;
        }

        public virtual ICollection<PaymentMethod> GetPaymentMethods(string shippingAddressName = null)
        {
            _clientContext.AssertHasBasket();

            _clientContext.AssertInProductCatalogGroupContext();

            var paymentOrderAddress = _orderContext.GetBasket().PurchaseOrder.GetShippingAddress(shippingAddressName ??  Constants.DefaultShipmentAddressName);

            var country = paymentOrderAddress.Country;

            return _clientContext.CurrentProductCatalogGroup.GetAvailablePaymentMethods(country);
        }

        public virtual ICollection<PaymentMethod> GetPaymentMethods(Country country)
        {
            if (country != null)
            {
                return _clientContext.CurrentProductCatalogGroup.GetAvailablePaymentMethods(country);
            }
           
            return GetPaymentMethods((string)null); // If no country was supplied fallback to the default shipping address country search.
        }

        /// <summary>
        /// Creates a new payment to a basket, but deferres the actual payment request to a later stage, allowing the user to define payment details and access 3rd party billing solutions.
        /// This method autmatically clears other payments currently residing on the basket.
        /// 
        /// Wrap this method in a TransactionScope to avoid verifying the payment prematurely.
        /// 
        /// IMPORTANT!
        /// If the deferred payment is not requested, eg. stopped before completion, then the payment information will still reside on the basket, but marked as a initialized payment, which cannot be verified. Therefor you should always verify wether a successfully placed order contains any pending payment, for stopped or aborted checkouts. This can be done using the <see cref="PurchaseOrder.Payments"/> property. A payment is considered pending using the <see cref="PaymentStatusCode.Undefined"/> type, and can safely be deleted without any regards to billing issues, as long as the PaymentStatus is not Undefined.
        /// </summary>
        /// <param name="paymentMethodId"></param>
        public virtual Payment CreatePayment(int paymentMethodId)
        {
            return CreatePayment(paymentMethodId, -1, true, true); // set amount to negative one to get full remaining amount
        }

        /// <summary>
        /// Creates a new payment to a basket, but deferres the actual payment request to a later stage, allowing the user to define payment details and access 3rd party billing solutions.
        /// This method autmatically clears other payments currently residing on the basket.
        /// 
        /// Wrap this method in a TransactionScope to avoid verifying the payment prematurely.
        /// 
        /// IMPORTANT!
        /// If the deferred payment is not requested, eg. stopped before completion, then the payment information will still reside on the basket, but marked as a 
        /// initialized payment, which cannot be verified. Therefor you should always verify wether a successfully placed order contains any pending payment, for stopped
        /// or aborted checkouts. This can be done using the <see cref="PurchaseOrder.Payments"/> property. A payment is considered pending using the 
        /// <see cref="PaymentStatusCode.Undefined"/> type, and can safely be deleted without any regards to billing issues, as long as the PaymentStatus is not Undefined.
        ///
        /// This method only allows setting payment amounts that are equal to the <see cref="PurchaseOrder.OrderTotal"/>.  
        /// </summary>
        /// <param name="paymentMethodId"></param>
        /// <exception cref="ArgumentException">Exception is thrown if a payment can not be added.</exception>
        public virtual Payment CreatePayment(int paymentMethodId, decimal amount)
        {
            return CreatePayment(paymentMethodId, amount, true, true);
        }

        /// <summary>
        /// Creates a new payment to a basket, but deferres the actual payment request to a later stage, allowing the user to define payment details and access 3rd party billing solutions.
        /// This method autmatically clears other payments currently residing on the basket.
        /// 
        /// Wrap this method in a TransactionScope to avoid verifying the payment prematurely.
        /// 
        /// IMPORTANT!
        /// If the deferred payment is not requested, eg. stopped before completion, then the payment information will still reside on the basket, but marked as a 
        /// initialized payment, which cannot be verified. Therefor you should always verify wether a successfully placed order contains any pending payment, for stopped
        /// or aborted checkouts. This can be done using the <see cref="PurchaseOrder.Payments"/> property. A payment is considered pending using the 
        /// <see cref="PaymentStatusCode.Undefined"/> type, and can safely be deleted without any regards to billing issues, as long as the PaymentStatus is not Undefined.
        ///
        /// This method only allows setting payment amounts that are equal to the <see cref="PurchaseOrder.OrderTotal"/>.  
        /// </summary>
        /// <param name="paymentMethodId"></param>
        /// <param name="requestPayment">A boolean value determining wether the overall payment handler should be called to request the payment, to eg. process it direct with credit card providers. Default value is true.</param>
        /// <exception cref="ArgumentException">Exception is thrown if a payment can not be added.</exception>
        public virtual Payment CreatePayment(int paymentMethodId, decimal amount, bool requestPayment)
        {
            return CreatePayment(paymentMethodId, amount, requestPayment, true);
        }

        /// <summary>
        /// Creates a new payment to a basket, but deferres the actual payment request to a later stage, allowing the user to define payment details and access 3rd party billing solutions.
        /// This method autmatically clears other payments currently residing on the basket.
        /// 
        /// Wrap this method in a TransactionScope to avoid verifying the payment prematurely.
        /// 
        /// IMPORTANT!
        /// If the deferred payment is not requested, eg. stopped before completion, then the payment information will still reside on the basket, but marked as a 
        /// initialized payment, which cannot be verified. Therefor you should always verify wether a successfully placed order contains any pending payment, for stopped
        /// or aborted checkouts. This can be done using the <see cref="PurchaseOrder.Payments"/> property. A payment is considered pending using the 
        /// <see cref="PaymentStatusCode.Undefined"/> type, and can safely be deleted without any regards to billing issues, as long as the PaymentStatus is not Undefined.
        ///
        /// This method only allows setting payment amounts that are equal to the <see cref="PurchaseOrder.OrderTotal"/>.  
        /// </summary>
        /// <param name="paymentMethodId"></param>
        /// <param name="requestPayment">A boolean value determining wether the overall payment handler should be called to request the payment, to eg. process it direct with credit card providers. Default value is true.</param>
        /// <param name="overwriteExisting">A boolean determining wether the existing payments should be cleared, or a new should simply be added. Default behavior on this method is to clear existing payments.</param>
        /// <exception cref="ArgumentException">Exception is thrown if a payment can not be added.</exception>
        public virtual Payment CreatePayment(int paymentMethodId, decimal amount, bool requestPayment, bool overwriteExisting)
        {
            _clientContext.AssertHasBasket();

            var purchaseOrder = _orderContext.GetBasket().PurchaseOrder;

            if (overwriteExisting)
            {
                purchaseOrder.ClearPayments();
            }
       
            var paymentMethod = PaymentMethod.Get(paymentMethodId);
            if (paymentMethod == null)
            {
                throw new ArgumentException(string.Format("The payment method with id '{0}' could not be found", paymentMethodId));
            }

            if(amount == -1) // if amount is not set and it is not resetting the payment
            {
                if(purchaseOrder.OrderTotal.HasValue)
                {
                    amount = GetRemainingAmountToPay(purchaseOrder);
                    if(amount < 0)
                    {
                        return null;
                    }
                }
            }

            var paymentMethodService = paymentMethod.GetPaymentMethodService() ?? _defaultPaymentMethodService;
            var paymentRequest = new Payments.PaymentRequest(purchaseOrder, paymentMethod, new Money(amount, new CultureInfo(_localizationContext.CurrentCultureCode), purchaseOrder.BillingCurrency));

            if (!(paymentMethodService is Transactions.Payments.IPaymentFactory))
            {
                throw new InvalidOperationException(string.Format("Cannot defer payment request. Please implement interface {0} for payment method service {1}.", typeof(Transactions.Payments.IPaymentFactory).Name, paymentMethodService.GetType().Name));
            }

            var payment = (paymentMethodService as Transactions.Payments.IPaymentFactory).CreatePayment(paymentRequest);

            // IMPORTANT!
            // if a request payment fails, the ZenvaLix_Checkout pipeline will cleanup the payments on the 
            // order. Therefor we execute the basket pipeline here to avoid storing the payment, and afterwards
            // executing the request payment.
            ExecuteBasketPipeline();

            if (requestPayment)
            {
                payment = paymentMethodService.RequestPayment(paymentRequest);
            }

            payment.Save();

            return payment;
        }

        private decimal GetRemainingAmountToPay(PurchaseOrder basket)
        {
            decimal remainingAmountToPay = (basket.OrderTotal.GetValueOrDefault(0) - basket.PaymentTotal.GetValueOrDefault(0));

            decimal sumOfActivePayments = basket.Payments.Where(x => x.PaymentStatus.PaymentStatusId == 1 ||          //CreatedAndVerified
                                                                    x.PaymentStatus.PaymentStatusId == 10000001 ||  //Acquired
                                                                    x.PaymentStatus.PaymentStatusId == 10000002 ||  //Authorized
                                                                    x.PaymentStatus.PaymentStatusId == 10000003)    //Pending
                                                                            .Sum(x => x.Amount);

            if (sumOfActivePayments > 0)
            {
                remainingAmountToPay -= sumOfActivePayments;
            }

            return remainingAmountToPay;
        }

        /// <param name="paymentIdentifier">Identifies a payment by the PaymentGuid. If value parsed is an integer, the parameter is attempted parsed as PaymentId.</param>
        public virtual string RenderPaymentForm(string paymentIdentifier)
        {
            int paymentId;
            Payment payment;

            if (int.TryParse(paymentIdentifier, out paymentId))
            {
                payment = Payment.All().SingleOrDefault(x => x.PaymentId == paymentId);
            }
            else
            {
                payment = Payment.All().SingleOrDefault(x => x.PaymentProperties.Where(y => y.Key == "paymentGuid" && y.Value==paymentIdentifier).Count()>0);
            }

            if (payment == null)
            {
                throw new NullReferenceException(string.Format("Payment was not found with paymentIdentifier '{0}' as either paymentId or paymentGuid. Verify that the correct value is parsed in the query string.", paymentIdentifier));
            }

            var paymentMethodService = payment.PaymentMethod.GetPaymentMethodService() as Transactions.Payments.IPaymentWindow;

            if (paymentMethodService == null)
            {
                throw new NullReferenceException(string.Format("PaymentMethod does not implement {0}.", typeof(Transactions.Payments.IPaymentWindow).Name));
            }

            return paymentMethodService.RenderPage(new Payments.PaymentRequest(payment.PurchaseOrder, payment));
        }
        
        [Obsolete("Use TransactionLibrary.GetPaymentPageUrl(payment) and do a redirect manually with the return value.")]
        public virtual void RequestPayments() 
        {
            _clientContext.AssertHasBasket();

            foreach (var payment in _orderContext.GetBasket().PurchaseOrder.Payments.ToList())
            {
                RequestPayment(payment.PaymentId);
            }
        }

        /// <summary>
        /// Requests payment for the payment of given time by
        /// </summary>
        /// <param name="paymentId"></param>
        public virtual void RequestPayment(int paymentId)
        {
            var payment = Payment.Get(paymentId);

            if (payment == null)
            {
                throw new InvalidOperationException(string.Format("Could not find a payment with PaymentId {0}", paymentId));
            }

            var purchaseOrder = payment.PurchaseOrder;

            var paymentMethod = payment.PaymentMethod;

            if (paymentMethod == null)
            {
                throw new InvalidOperationException("Payment does not have payment method set. When creating new payments remember to add the payment method.");
            }

            var paymentMethodService = paymentMethod.GetPaymentMethodService();

            if (paymentMethodService == null)
            {
                paymentMethodService = _defaultPaymentMethodService;
            }

            var paymentRequest = new Payments.PaymentRequest(purchaseOrder, payment);

            var paymentProcess = paymentMethodService.RequestPayment(paymentRequest);

            paymentProcess.Save();
        }

        /// <summary>
        /// Fetches the url of payment page for the given payment, so a redirect can be done manually.
        /// </summary>
        /// <param name="payment">Payment to get payment page url for.</param>
        /// <returns>url of the payment page that is associated with this payment.</returns>
        public virtual string GetPaymentPageUrl(Payment payment)
        {
            return RequestPaymentUrl.GetRequestPaymentUrl(payment, new Dictionary<string, string>() { { "requestpayments", "true"} });
        }

        /// <summary>
        /// Gets all countries in the store. To populate a dropdown with all available countries for shipping information, billing information etc.
        /// </summary>
        public virtual ICollection<Country> GetCountries()
        {
            return Country.All().Where(x => x.Deleted != true).ToList();
        }

        /// <summary>
        /// Gets a collection of <see cref="ShippingMethod"/>. 
        /// </summary>
        public virtual ICollection<ShippingMethod> GetShippingMethods(string shippingAddressName=null)
        {
            _clientContext.AssertHasBasket();

            _clientContext.AssertInProductCatalogGroupContext();

            var purchaseOrder = _orderContext.GetBasket().PurchaseOrder;

            var shippingOrderAddress = purchaseOrder.GetShippingAddress(shippingAddressName ??  Constants.DefaultShipmentAddressName);

            if (shippingOrderAddress == null)
            {
                throw new InvalidOperationException(String.Format("No shipping address with name '{0}' found on basket '{1}'. Make sure you create a shipment with an order address assigned to it named '{0}'.", shippingAddressName ??  Constants.DefaultShipmentAddressName, purchaseOrder.BasketId));
            }

            var country = shippingOrderAddress.Country;
            
            return _clientContext.CurrentProductCatalogGroup.GetAvailableShippingMethods(country);
        }

        public virtual ShippingMethod GetShippingMethod(string addressName = null)
        {
            _clientContext.AssertHasBasket();

            _clientContext.AssertInProductCatalogGroupContext();

            var shipment = _orderContext.GetBasket().PurchaseOrder.Shipments.FirstOrDefault(x=>x.ShipmentAddress.AddressName == (addressName ?? Constants.DefaultShipmentAddressName));

            if (shipment == null)
            {
                return null;
            }

            return shipment.ShippingMethod;
        }

        /// <summary>
        /// Gets the shipping methods by country.
        /// </summary>
        /// <param name="country">The country.</param>
        public virtual ICollection<ShippingMethod> GetShippingMethods(Country country)
        {
            if (country != null)
            {
                return _clientContext.CurrentProductCatalogGroup.GetAvailableShippingMethods(country);
            }

            return GetShippingMethods((string)null); // If no country was supplied fallback to the default shipping address country search.
        }

        /// <summary>
        /// Creates a new shipment.
        /// </summary>
        /// <param name="shippingMethodId">Shipping method id from which to create a shipment.</param>
        /// <param name="addressName">OrderAddress with the ordeaddress name.</param>
        /// <param name="overwriteExisting">Overwrite existing or create a new shipment. By default, replace the current shipment if one exists.</param>
        /// <exception cref="ArgumentException">Exception is thrown if the ShippingMethod doesn't exist on the ProductCatalog, or if the orderaddress doesn't exist.</exception>
        public virtual void CreateShipment(int shippingMethodId, string addressName, bool overwriteExisting = false)
        {
            _clientContext.AssertHasBasket();

            var purchaseOrder = _orderContext.GetBasket().PurchaseOrder;

            var shippingMethod = ShippingMethod.Get(shippingMethodId);

            if (shippingMethod == null)
            {
                throw new ArgumentException(string.Format("Could not find a shippingMethod with Id '{0}'.", shippingMethodId));
            }

            var orderAddress = purchaseOrder.GetAddress(addressName);

            if (orderAddress == null)
            {
                throw new ArgumentException(String.Format("Could not find a address with name '{0}'. Please make sure that the PurchaseOrder.OrderAddresses contains an address with the name {0}.", addressName));
            }

            var request = new CreateShipmentPipelineArgs(new CreateShipmentRequest
                                                             {
                                                                 ShippingMethod = shippingMethod,
                                                                 OverwriteExisting = overwriteExisting,
                                                                 PurchaseOrder = purchaseOrder,
                                                                 ShippingAddress = orderAddress
                                                             }
                                                         , new CreateShipmentResult());

            _createShipmentPipeline.Execute(request);

            purchaseOrder.Save();
        }

        /// <summary>
        /// Deletes a shipment
        /// </summary>
        /// <param name="shipmentId">The ID of the shipment that should deleted</param>
        public virtual void DeleteShipment(int shipmentId)
        {
            if (!HasBasket())
            {
                return;
            }

            var purchaseOrder = _orderContext.GetBasket().PurchaseOrder;

            var shipment = purchaseOrder.Shipments.FirstOrDefault(x => x.ShipmentId == shipmentId);
            if(shipment != null)
            {
                var request = new RemoveShipmentPipelineArgs(new RemoveShipmentRequest
                {
                    PurchaseOrder = purchaseOrder,
                    Shipment = shipment
                }, new RemoveShipmentResult());

                _removeShipmentPipeline.Execute(request);

                purchaseOrder.Save();
            }
        }

        /// <summary>
        /// Gets the shipping information, either by the address name or the first shipping address.
        /// </summary>
        /// <param name="addressName"></param>
        /// <returns>An address, or a new address to prevent NullReferenceExceptions in the webpages.</returns>
        public OrderAddress GetShippingInformation(string addressName = null)
        {
            return GetBasket().PurchaseOrder.GetShippingAddress(addressName ?? Constants.DefaultShipmentAddressName) ?? new OrderAddress();
        }

        /// <summary>
        /// Gets the billing information. Protects against NullReferenceExceptions in the webpages.
        /// </summary>
        /// <returns>An address, or a new address to prevent NullReferenceExceptions in the webpages.</returns>
        public OrderAddress GetBillingInformation()
        {
            return GetBasket().PurchaseOrder.BillingAddress ?? new OrderAddress();
        }

        /// <summary>
        /// Sends an email to the email address set on the billing OrderAddress.
        /// </summary>
        /// <param name="emailTypeName">Email type name to configure in order flow.</param>
        /// <param name="orderNumber">Order number to use in the outgoing email.</param>
        /// <exception cref="InvalidOperationException">Exception is thrown if the OrderAddress does not exist or the email address is empty.</exception>
        public virtual void SendEmail(string emailTypeName, string orderNumber)
        {
            _clientContext.AssertHasBasket();

            var emailOrderAddress = _orderContext.GetBasket().PurchaseOrder.GetBillingAddress();

            if (emailOrderAddress == null || string.IsNullOrEmpty(emailOrderAddress.EmailAddress))
            {
                throw new InvalidOperationException(ErrorMessages.BillingAddressHasNoEmailAddress);
            }

            SendEmail(emailOrderAddress.EmailAddress, emailTypeName, orderNumber);
        }

        /// <summary>
        /// Sends an email to a specified email address, example used when an order has payments that are denied. A email is sent to the technical contact, warning about the situation.
        /// </summary>
        /// <param name="receiverEmailAddress">The e-mail receiver.</param>
        /// <param name="emailTypeName">Email type name to configure in order flow.</param>
        /// <param name="orderNumber">Order number to use in the outgoing email.</param>
        public virtual void SendEmail(string receiverEmailAddress, string emailTypeName, string orderNumber)
        {
            _clientContext.AssertInProductCatalogGroupContext();

            var to = new MailAddress(receiverEmailAddress);

            _emailService.Send(
                LocalizationContext,
                _clientContext.CurrentProductCatalogGroup.EmailProfile,
                emailTypeName, to, new Dictionary<string, string> { { "orderNumber", orderNumber } });

        }

        private static ILocalizationContext LocalizationContext
        {
            get { return ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<ILocalizationContext>(); }
        }

        /// <summary>
        /// Formats a currency amount to the current cultureInfo.
        /// </summary>
        /// <param name="amount">Amount to format.</param>
        /// <returns>Amount formatted with the cultureInfo, or "NaN" if the amount could not be parsed.</returns>
        public virtual string FormatCurrency(string amount)
        {
            return FormatCurrency(amount, LocalizationContext.CurrentCultureCode);
        }
        
        public virtual string FormatCurrency(decimal? amount)
        {
            return FormatCurrency(amount, LocalizationContext.CurrentCultureCode);
        }

        public virtual string FormatCurrency(string amount, string cultureCode)
        {
            var result = "NaN";

            decimal amountDecimal;
            if (decimal.TryParse(amount, NumberStyles.Number, new CultureInfo("en-us"), out amountDecimal))
            {
                result = FormatCurrency(amountDecimal, cultureCode);

            }

            return result;
        }

        public virtual string FormatCurrency(decimal? amount, string cultureCode)
        {
            if(!amount.HasValue)
            {
                return "NaN";
            }
            
            return amount.Value.ToString("N", new CultureInfo(cultureCode));
        }
    }
}
