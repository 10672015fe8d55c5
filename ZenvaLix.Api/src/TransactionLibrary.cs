using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net.Mail;
using System.Web;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.AddAddress;
using ZenvaLix.Pipelines.AddToBasket;
using ZenvaLix.Pipelines.CreateShipment;
using ZenvaLix.Pipelines.RemoveShipment;
using ZenvaLix.Pipelines.UpdateLineItem;
using ZenvaLix.Runtime;
using ZenvaLix.Security;
using ZenvaLix.Transactions;
using ZenvaLix.Transactions.Payments;
using ZenvaLix.Web;
using ZenvaLix.Xslt.Resources;
using ZenvaLix.Pipelines.GetProduct;

namespace ZenvaLix.Api
{
    public class TransactionLibrary : ITransactionLibrary
    {
	
		[Mandatory]
		public ICatalogContext CatalogContext { get; set; }

		[Mandatory]
        public IOrderContext OrderContext { get; set; }

		[Mandatory]
		public INumberSeriesService SeriesService { get; set; }

		[Mandatory]
		public IPaymentMethodService PaymentMethodService { get; set; }

		[Mandatory]
		public IEmailService EmailService { get; set; }

		[Mandatory]
		public IMemberService MemberService { get; set; }

		[Mandatory]
		public IRequestPaymentUrl RequestPaymentUrl { get; set; }

		public IPipeline<IPipelineArgs<GetProductRequest, GetProductResponse>> GetProductPipeline
		{
			get { return ObjectFactory.Instance.Resolve<IPipeline<IPipelineArgs<GetProductRequest, GetProductResponse>>>(); }
	    }

		public IPipeline<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>> AddToBasketPipeline
		{
			get { return ObjectFactory.Instance.Resolve<IPipeline<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>>>(); }
		}

		public IPipeline<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>> UpdateLineItemPipeline
		{
			get { return ObjectFactory.Instance.Resolve<IPipeline<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>>>(); }
		}

        public IPipeline<IPipelineArgs<CreateShipmentRequest, CreateShipmentResult>> CreateShipmentPipeline
		{
			get { return ObjectFactory.Instance.Resolve<IPipeline<IPipelineArgs<CreateShipmentRequest, CreateShipmentResult>>>(); }
		}

		public IPipeline<IPipelineArgs<RemoveShipmentRequest, RemoveShipmentResult>> RemoveShipmentPipeline
		{
			get { return ObjectFactory.Instance.Resolve<IPipeline<IPipelineArgs<RemoveShipmentRequest, RemoveShipmentResult>>>(); }
		}

		public IPipeline<IPipelineArgs<AddAddressRequest, AddAddressResult>> AddAddressPipeline
		{
			get { return ObjectFactory.Instance.Resolve<IPipeline<IPipelineArgs<AddAddressRequest, AddAddressResult>>>(); }
		}

		[Mandatory]
		public IRepository<Payment> PaymentRepository { get; set; }

		[Mandatory]
		public IRepository<PaymentMethod> PaymentMethodRepository { get; set; }

		[Mandatory]
		public IRepository<PriceGroup> PriceGroupRepository { get; set; }

		[Mandatory]
		public IRepository<Country> CountryRepository { get; set; }

		[Mandatory]
		public IRepository<ShippingMethod> ShippingMethodRepository { get; set; }

        [Mandatory]
        public IRepository<PurchaseOrder> PurchaseOrderRepository { get; set; }

        [Mandatory]
        public IRepository<EmailProfile> EmailProfileRepository { get; set; }

		[Mandatory]
		public IRepository<Customer> CustomerRepository { get; set; }

        [Mandatory]
        public IRepository<OrderStatus> OrderStatusRepository { get; set; }

		/// <summary>
		/// Determines if a basket is present for the current context. The context is maintained through url parameters (ProductCatalogGroup), cookies and sessions.
		/// </summary>
		public virtual bool HasBasket()
		{
			return OrderContext.GetBasket( false ) != null;
		}

		/// <summary>
		/// Retrieve the PurchaseOrder representing the basket (or cart) for the current user.
		/// </summary>
		/// <param name="create">True = create a new basket if a basket is not already available. False (default) = throw when a basket does not already exists.</param>
		/// <returns>The PurchaseOrder representing the basket.</returns>
		public virtual PurchaseOrder GetBasket( bool create = false )
		{
			var basket = OrderContext.GetBasket( create );
			if( basket == null )
			{
				throw new ArgumentNullException( ErrorMessages.UserHasNoBasket );
			}
			return basket.PurchaseOrder;
		}

		/// <summary>
		/// Creates a new basket
		/// </summary>
		/// <param name="catalogName">The name of the catalog that is the context to the new basket. This will set the price group.</param>
		/// <returns>A new basket instance.</returns>
		public virtual Basket NewBasket( string catalogName )
		{
			var catalog = ProductCatalog.SingleOrDefault( x => x.Name == catalogName && !x.Deleted );

			if( catalog == null )
				throw new ArgumentException( string.Format( "Could not find a catalog named {0}.", catalogName ) );

			if( catalog.PriceGroup == null )
				throw new ConfigurationErrorsException( string.Format( "Catalog {0} has no price group configured. Please configure the price group in Product Catalog / {0} on the common tab.", catalogName ) );

			var basket = OrderContext.NewBasket( catalog.PriceGroup.Currency );

			if( basket == null )
			{
				throw new ArgumentException( ErrorMessages.UserHasNoBasket );
			}
			return basket;
		}

		/// <summary>
		/// Looks up a PurchaseOrder by a payment reference id. In other words, a PurchaseOrder that has a Payment with reference with the specified id.
		/// </summary>
		/// <param name="paymentReferenceId">Id of the payment reference to look for.</param>
		/// <returns>The first PurchaseOrder that has the reference id.</returns>
		public virtual PurchaseOrder GetPurchaseOrderByPaymentReference( string paymentReferenceId )
		{
			var payment = PaymentRepository.Select().FirstOrDefault( x => x.ReferenceId == paymentReferenceId );

			if( payment == null || payment.PurchaseOrder == null )
				throw new ArgumentException( string.Format( ErrorMessages.PurchaseOrderNotFound, paymentReferenceId ) );

			return payment.PurchaseOrder;
		}

		/// <summary>
		/// Retrieve a purchase order by order number.
		/// </summary>
		/// <param name="orderNumber">The order number or the order guid.</param>
		/// <param name="validateForCurrentMember">When true the purchase orders customer is validated against the current logged in member. Use true when you want to retrieve an order for a member and ensure the order belongs to the member.</param>
		/// <returns>The order with the order number.</returns>
		public virtual PurchaseOrder GetPurchaseOrder( string orderNumber, bool validateForCurrentMember = false )
		{
			AssertInProductCatalogGroupContext();

			if( validateForCurrentMember && !MemberService.IsLoggedIn() )
				throw new ArgumentException( ErrorMessages.NoMemberLoggedOn );

			//Semantic hack: to parse orderNumber as a guid or not...
			Guid orderGuid = ParseAsGuid( orderNumber );

			var order = PurchaseOrder.SingleOrDefault(x => x.OrderNumber.Equals(orderNumber) || x.OrderGuid == orderGuid);
			if( order == null )
				throw new ArgumentException( string.Format( ErrorMessages.PurchaseOrderNotFound, orderNumber ) );

			if( validateForCurrentMember && order.Customer != null && !( order.Customer.MemberId == MemberService.GetCurrentMember().MemberId ) )
				throw new ArgumentException( ErrorMessages.PurchaseOrderDoesNotBelongToMember );

			return order;
		}

		public PurchaseOrder GetPurchaseOrder(Guid guid)
		{
			return GetPurchaseOrder(guid.ToString());
		}

		/// <summary>
        /// Adds a product to the basket. If a basket does not already exists, it will be created.
        /// </summary>
        /// <param name="quantity">The quantity of the product to add.</param>
        /// <param name="productId">The product guid.</param>
        /// <param name="variantId">The product variant guid.</param>
        /// <param name="unitPrice">The custom unit price for the product.</param>
        /// <param name="priceGroupId">Only used to identify the currency to format the unit price. If unit price is not supplied it will not be used at all.</param>
        /// <param name="addToExistingLine">should it add to exiting line or not.</param>
        /// <param name="executeBasketPipeline">Only set false if not executing the basket pipeline. Is false when submitting from commerce query.</param>
        public virtual OrderLine AddToBasket(int quantity, Guid productId, Guid? variantId = null, decimal? unitPrice = null, Guid? priceGroupId = null, bool addToExistingLine = true, bool executeBasketPipeline = true, IDictionary<string, object> properties = null)
		{
			// If priceGroupId is not set, use the current one.
	        var priceGroupGuid = priceGroupId.GetValueOrDefault();
	        if (!priceGroupId.HasValue)
	        {
		        priceGroupGuid = (this.CatalogContext.CurrentPriceGroup ?? throw new ArgumentNullException(nameof(priceGroupId))).Guid;
		        priceGroupId = priceGroupGuid;
	        }
          
			var priceGroup = PriceGroupRepository.Select().Single(pg => pg.Guid == priceGroupId);

			var getProductResponse = new GetProductResponse();
			var getProductResult = this.GetProductPipeline.Execute(
	            new GetProductPipelineArgs(new GetProductRequest(new ProductIdentifier(Product.FirstOrDefault(p => p.Guid == productId)?.Sku, Product.FirstOrDefault(p => p.Guid == variantId)?.VariantSku)),
		            getProductResponse));

			if (getProductResult == PipelineExecutionResult.Error)
				throw new ArgumentException( string.Format( ErrorMessages.CouldNotFindProduct, productId ) );

            var product = getProductResponse.Product;

            var addToBasketRequest = new AddToBasketRequest(executeBasketPipeline)
            {
                PriceGroup = PriceGroupRepository.Select().Single(pg => pg.Guid == priceGroup.Guid),
                Product = product,
                PurchaseOrder = GetBasket(true),
                Quantity = quantity,
                AddToExistingOrderLine = addToExistingLine,
                ExecuteBasketPipeline = executeBasketPipeline
            };

			if( unitPrice != null )
			{
				addToBasketRequest.UnitPrice = new Money( unitPrice.Value, priceGroup.Currency.ISOCode );
				addToBasketRequest.Properties.Add( Constants.Transactions.HasCustomPrice, true );
			}

			if( properties != null )
			{
				foreach( var item in properties )
				{
					addToBasketRequest.Properties.Add( item.Key, item.Value );
				}
			}

            var addToBasketResponse = new AddToBasketResponse();
			var addToBasketResult = AddToBasketPipeline.Execute( new AddToBasketPipelineArgs( addToBasketRequest, addToBasketResponse ) );

			if( addToBasketResult == PipelineExecutionResult.Error )
				throw new ArgumentException( string.Format( ErrorMessages.CouldNotAddProductToBasket, product.Sku ) );

			return addToBasketResponse.OrderLine;
		}

        /// <summary>
        /// Adds a product to the basket. If a basket does not already exists, it will be created.
        /// </summary>
        /// <param name="quantity">The quantity of the product to add.</param>
        /// <param name="sku">The sku of the product.</param>
        /// <param name="variantSku">The sku of the variant.</param>
        /// <param name="unitPrice">The custom unit price for the product.</param>
        /// <param name="priceGroupId">Only used to identify the currency to format the unit price. If unit price is not supplied it will not be used at all.</param>
        /// <param name="addToExistingLine">should it add to exiting line or not.</param>
        /// <param name="executeBasketPipeline">Only set false if not executing the basket pipeline. Is false when submitting from commerce query.</param>
        public virtual OrderLine AddToBasket(int quantity, string sku, string variantSku = null, decimal? unitPrice = null, Guid? priceGroupId = null, bool addToExistingLine = true, bool executeBasketPipeline = true, IDictionary<string, object> properties = null)
        {
            var product = Product.FirstOrDefault(p => p.Sku == sku);
	        Product variant = null;
	        if (variantSku != null)
	        {
		        variant = product.Variants.FirstOrDefault(v => v.VariantSku == variantSku);
	        }
            return AddToBasket(quantity, product.Guid, variant?.Guid, unitPrice, priceGroupId, addToExistingLine, executeBasketPipeline, properties);
        }

        private static Guid ParseAsGuid(string orderNumber)
		{
			try
			{
				return new Guid(orderNumber);
			}
			catch
			{
				return Guid.NewGuid();
			}
		}

		/// <summary>
		/// Updates the quantity of a product in the basket.
		/// </summary>
		/// <param name="orderLineId">The OrderLineId of the OrderLine for which to update the quantity.</param>
		/// <param name="newQuantity">The new quantity.</param>
		public virtual void UpdateLineItemByOrderLineId( int orderLineId, int newQuantity )
		{
			var order = OrderContext.GetBasket( true );

			var request = new UpdateLineItemRequest
			{
				OrderLine = order.PurchaseOrder.OrderLines.FirstOrDefault( x => x.OrderLineId == orderLineId ),
				Quantity = newQuantity
			};

			var response = new UpdateLineItemResponse();

			UpdateLineItemPipeline.Execute( new UpdateLineItemPipelineArgs( request, response ) );
		}

		/// <summary>
		/// Updates the quantity of a product in the basket.
		/// </summary>
		/// <param name="lineItemIndex">The id of the order line entry in the order lines collection.</param>
		/// <param name="newQuantity">The new quantity.</param>
		public virtual void UpdateLineItem( int lineItemIndex, int newQuantity )
		{
			var order = OrderContext.GetBasket(true);

			var request = new UpdateLineItemRequest
			{
				OrderLine = order.PurchaseOrder.OrderLines.FirstOrDefault( x => x.Id == lineItemIndex ),
				Quantity = newQuantity
			};

			var response = new UpdateLineItemResponse();

			UpdateLineItemPipeline.Execute(new UpdateLineItemPipelineArgs(request, response));
		}

		/// <summary>
		/// Remove a line from the basket.
		/// </summary>
		/// <param name="lineItemIndex">The index of the order line entry in the order lines collection.</param>
		public virtual void DeleteLineItem( int lineItemIndex )
		{
			if( !HasBasket() )
				return;

			var order = OrderContext.GetBasket( false ).PurchaseOrder;

			var line = order.OrderLines.ToList().ElementAtOrDefault( lineItemIndex );

			if( line != null )
			{
				order.RemoveOrderLine( line );
				order.Save();
			}
		}

        /// <summary>
        /// Clears the current basket information i.e. clears the basket information on the Order Context.
        /// </summary>
	    public virtual void ClearBasket()
	    {
	        OrderContext.ClearBasketInformation();
	    }

		/// <summary>
		/// Executes the checkout pipeline that finalizes and turns the basket into an order. The order is given an order number and its PurchaseDate is set.
		/// </summary>
		/// <returns>The completed order. PurchaseOrder.OrderStatus will have the status Payment which means it is waiting for a payment to be proccessed.</returns>
		public virtual PurchaseOrder Checkout()
		{
			AssertHasBasket();

			var basket = OrderContext.GetBasket( false );

			var newOrder = CallCheckoutPipeline( basket.PurchaseOrder );

			if( newOrder == null )
				throw new Exception( string.Format( ErrorMessages.PipelineExecutionError, "Checkout" ) );

			return newOrder;
		}

		private void AssertHasBasket()
		{
			if( OrderContext.GetBasket( false ) == null )
				throw new ArgumentException( ErrorMessages.UserHasNoBasket );
		}

		private PurchaseOrder CallCheckoutPipeline( PurchaseOrder basketPurchaseOrder )
		{
			var checkoutResult = PipelineFactory.Create<PurchaseOrder>( "Checkout" ).Execute( basketPurchaseOrder );

			if( checkoutResult == PipelineExecutionResult.Error )
				return null;

			return basketPurchaseOrder;
		}

		/// <summary>
		/// Assigns a number sequence number to the order. Should not be called before Checkout().
		///
		/// If orderNumber is null, it will pick an existing NumberSerie defined for the current catalog.
		/// </summary>
		/// <returns>The ordernumber that was assigned</returns>
		public virtual string AssignOrderNumber( string orderNumber = null )
		{
			AssertInProductCatalogGroupContext();

			var order = OrderContext.GetBasket( true ).PurchaseOrder;

			var nextOrderNumber = orderNumber ?? SeriesService.GetNumber( order.ProductCatalogGroup.OrderNumberSerie.OrderNumberName );

			order.OrderNumber = nextOrderNumber;

			order.Save();
			return nextOrderNumber;
		}

        public virtual void ExecuteOrderPipeline(string pipelineName)
        {
            AssertHasBasket();

            var result = PipelineFactory.Create<PurchaseOrder>(pipelineName).Execute(OrderContext.GetBasket(false).PurchaseOrder);
            switch (result)
            {
                case PipelineExecutionResult.Success:
                    break;
                case PipelineExecutionResult.Error:
                    throw new PipelineException( string.Format( ErrorMessages.PipelineExecutionError, pipelineName ) );
                case PipelineExecutionResult.Warning:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

		/// <summary>
		/// Executes the Basket pipeline on the basket / shopping cart, which calculates the order and all its order lines.
		/// </summary>
		public virtual void ExecuteBasketPipeline()
		{
			ExecuteOrderPipeline("Basket");
		}

	    /// <summary>
	    /// Sets the note on the order.
	    /// </summary>
	    /// <param name="note">The note to set.</param>
	    public virtual void SetPurchaseOrderNote( string note )
	    {
            AssertHasBasket();

            var order = OrderContext.GetBasket( false ).PurchaseOrder;

		    order.Note = note;

		    order.Save();
	    }

	    /// <summary>
		/// Sets a property on an order line in the basket.
		/// </summary>
		/// <param name="lineItemIndex">Index of product line</param>
		/// <param name="key">Name of the property. eg. LinkedProduct</param>
		/// <param name="value">Value of the property. eg. sku-1234</param>
		public virtual void SetOrderProperty( int lineItemIndex, string key, string value )
		{
			AssertHasBasket();

			var order = OrderContext.GetBasket( false ).PurchaseOrder;

			var orderLine = order.OrderLines.ToList().ElementAtOrDefault( lineItemIndex );

			if( orderLine == null )
				throw new ArgumentException( string.Format( ErrorMessages.LineItemDoesNotExist, lineItemIndex ) );

			orderLine[key] = value;

			order.Save();
		}

		/// <summary>
		/// Sets a property on the order basket.
		/// </summary>
		/// <param name="key">Name of the property. eg. CurrentMember</param>
		/// <param name="value">Value of the property. eg. {GUID}</param>
		public virtual void SetOrderProperty( string key, string value )
		{
			AssertHasBasket();

			var order = OrderContext.GetBasket( false ).PurchaseOrder;

			order[key] = value;

			order.Save();
		}

		/// <summary>
		/// Sets the billing or invoice information for the order.
		/// </summary>
		public virtual void EditBillingInformation( string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber, string company, string line1, string line2, string postalCode, string city, string state, string attention, int countryId )
		{
			AssertHasBasket();

			var order = OrderContext.GetBasket( false ).PurchaseOrder;

			var args = new AddAddressPipelineArgs( new AddAddressRequest
			{
				ExistingOrderAddress = order.GetBillingAddress(),
				PurchaseOrder = order,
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
			}, new AddAddressResult() );

			AddAddressPipeline.Execute( args );

			order.BillingAddress = args.Response.OrderAddress;
			order.Save();
		}

		/// <summary>
		/// Sets the shipping information using the default shipment name (i.e. the first shipment).
		/// </summary>
		public void EditShippingInformation( string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber, string company, string line1, string line2, string postalCode, string city, string state, string attention, int countryId )
		{
			EditShipmentInformation( Constants.DefaultShipmentAddressName, firstName, lastName, emailAddress, phoneNumber, mobilePhoneNumber, company, line1, line2, postalCode, city, state, attention, countryId );
		}

		/// <summary>
		/// Sets the shipment information.
		/// </summary>
		public virtual void EditShipmentInformation( string addressName, string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber, string company, string line1, string line2, string postalCode, string city, string state, string attention, int countryId )
		{
			AssertHasBasket();

			var order = OrderContext.GetBasket( false ).PurchaseOrder;

			var args = new AddAddressPipelineArgs( new AddAddressRequest
			{
				ExistingOrderAddress = order.GetShippingAddress( addressName ),
				PurchaseOrder = order,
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
			}, new AddAddressResult() );

			AddAddressPipeline.Execute( args );

			/*
			We initially don't have any shipments for the current order.
			Therefore we set the first shipement arbitrarily.
			 */
			if( !order.Shipments.FirstOrDefault().IsNotNull() )
			{
				var shippingAddressCountry = args.Response.OrderAddress.Country;
				var shippingMethod = GetShippingMethods( CatalogContext.CurrentCatalogGroup, shippingAddressCountry ).FirstOrDefault();

				if( shippingMethod.IsNull() )
					throw new ConfigurationErrorsException( string.Format( "No shipping method configured for current store and selected country {0}. Please add at least one in Settings / Orders / Shipping Methods and enable it to ship to the country.", shippingAddressCountry.Name ) );

				var shipmentPipeline = new CreateShipmentPipelineArgs( new CreateShipmentRequest
				{
					ShippingMethod = shippingMethod,
					OverwriteExisting = false,
					PurchaseOrder = order,
					ShippingAddress = args.Response.OrderAddress
				}, new CreateShipmentResult() );

				CreateShipmentPipeline.Execute( shipmentPipeline );
			}

			order.Save();
		}

		/// <summary>
		/// Update or create a customer address. Customer save / registration must be done by you as it is out of scope for this api.
		/// </summary>
		public virtual void EditCustomerAddress( string addressName, string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber, string company, string line1, string line2, string postalCode, string city, string state, string attention, int countryId )
		{
			Customer customer = null;

			if( HasBasket() )
				customer = OrderContext.GetBasket( false ).PurchaseOrder.Customer;
			else if( MemberService.IsLoggedIn() )
				customer = Customer.ForMember( MemberService.GetCurrentMember().MemberId );

			if( customer == null )
				throw new Exception( ErrorMessages.CannotEditAddress );

			var address = customer.GetAddress( addressName );

			if( address == null )
			{
				address = new Address();
				address.Customer = customer;
				address.AddressName = addressName;
			}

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
			address.Country = Country.Get( countryId );

			address.Save();
		}

		/// <summary>
		/// Update or create a address attached to a purchase order.
		/// </summary>
		public virtual void EditOrderAddress( string addressName, string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber, string company, string line1, string line2, string postalCode, string city, string state, string attention, int countryId )
		{
			AssertHasBasket();

			var order = OrderContext.GetBasket( false ).PurchaseOrder;

			var address = order.GetAddress(addressName) ?? new OrderAddress
			{
				AddressName = addressName,
				PurchaseOrder = order
			};

			address.FirstName = firstName;
			address.LastName = lastName;
			address.CompanyName = company;
			address.Line1 = line1;
			address.Line2 = line2;
			address.PostalCode = postalCode;
			address.City = city;
			address.State = state;
			address.Attention = attention;
			address.EmailAddress = emailAddress;
			address.PhoneNumber = phoneNumber;
			address.MobilePhoneNumber = mobilePhoneNumber;
			address.Country = CountryRepository.Select().Where(x => x.CountryId == countryId).Single();
			address.Save();
		}

		/// <summary>
		/// Gets the supported payment methods for the country of the shipping address of the basket. Each payment method might have different prices for shipping to different countries.
		/// </summary>
		public virtual ICollection<PaymentMethod> GetPaymentMethods( string shippingAddressName = null )
		{
			AssertHasBasket();
			AssertInProductCatalogGroupContext();

			var addr = OrderContext.GetBasket( false ).PurchaseOrder.GetShippingAddress( shippingAddressName ?? Constants.DefaultShipmentAddressName );
			return GetPaymentMethods( this.CatalogContext.CurrentCatalogGroup, addr.Country );
		}

		/// <summary>
		/// Gets the supported payment methods for the specified country. Each payment method might have different prices for shipping to different countries.
		/// </summary>
		public virtual ICollection<PaymentMethod> GetPaymentMethods( Country country)
		{
			return GetPaymentMethods(this.CatalogContext.CurrentCatalogGroup, country);
		}

        /// <summary>
		/// Gets the enabled payment methods for the specified product catalog group.
		/// </summary>
		public virtual ICollection<PaymentMethod> GetPaymentMethods(ProductCatalogGroup productCatalogGroup, Country country )
		{
			
            return PaymentMethodRepository.Select().Where( x => 
                x.EligibleProductCatalogGroups.Any( pcg => pcg.Guid == productCatalogGroup.Guid) && 
                x.EligibleCountries.Any( y => y.CountryId == country.CountryId ) && 
                x.Enabled && 
                !x.Deleted ).ToList();
		}

		/// <summary>
		/// Adds a payment with the specified payment method to the basket using the amount specified. If an amount is not specified, it will choose to pay the remaining amount on the order. Usually used for payment methods like cash etc.
		/// </summary>
		/// <param name="paymentMethodId">The payment method id.</param>
		public virtual Payment CreatePayment( int paymentMethodId )
		{
			return CreatePayment( paymentMethodId, -1, requestPayment: false, overwriteExisting: true );
		}

		/// <summary>
		/// Adds a payment with the specified payment method to the basket using the amount specified. If an amount is not specified, it will choose to pay the remaining amount on the order.
		/// </summary>
		/// <param name="paymentMethodId">The payment method id.</param>
		/// <param name="amount">The amount in the currency of the order. If the amount is not specified (-1 is specified), it will pay the remaining amount.</param>
		public virtual Payment CreatePayment( int paymentMethodId, decimal amount )
		{
			return CreatePayment( paymentMethodId, amount, requestPayment: false, overwriteExisting: true );
		}

		/// <summary>
		/// Adds a payment with the specified payment method. Used usually used for payment methods that depend on callback method calls for updating their payment status. Like e.g. PayPal.
		/// </summary>
		/// <param name="paymentMethodId">The payment method id.</param>
		/// <param name="amount">The amount in the currency of the order. If the amount is not specified (-1 is specified), it will pay the remaining amount.</param>
		/// <param name="requestPayment">True = execute RequestPayment with the payment created</param>
		public virtual Payment CreatePayment( int paymentMethodId, decimal amount, bool requestPayment )
		{
			return CreatePayment( paymentMethodId, amount, requestPayment, overwriteExisting: true );
		}

		/// <summary>
		/// Adds a payment with the specified payment method. Used usually used for payment methods that depend on callback method calls for updating their payment status. Like e.g. PayPal.
		/// </summary>
		/// <param name="paymentMethodId">The payment method id.</param>
		/// <param name="amount">The amount in the currency of the order. If the amount is not specified (-1 is specified), it will pay the remaining amount.</param>
		/// <param name="requestPayment">True = execute RequestPayment with the payment created</param>
		/// <param name="overwriteExisting">Should it overwrite any existing payments</param>
		public virtual Payment CreatePayment( int paymentMethodId, decimal amount, bool requestPayment, bool overwriteExisting)
		{
			AssertHasBasket();

			var basket = OrderContext.GetBasket(false).PurchaseOrder;

			if( overwriteExisting )
			{
				basket.ClearPayments();
			}

			var paymentMethod = PaymentMethod.Get( paymentMethodId );

			if( paymentMethod == null )
				throw new ArgumentException( string.Format( "The payment method with id '{0}' could not be found", paymentMethodId ) );

			// -1 means pay what is left to pay, it's the same strategy for CashPaymentHelper etc
			if( amount == -1 )
			{
				if( basket.OrderTotal != null )
				{
					amount = GetRemainingAmountToPay( basket );

					// It means that we are overpaying, no need to add more payments
					if( amount < 0 )
						return null;
				}
			}

			var paymentService = paymentMethod.GetPaymentMethodService() ?? this.PaymentMethodService;
			var request = new PaymentRequest( basket, paymentMethod, new Money( amount, new CultureInfo( LocalizationContext.CurrentCultureCode ), basket.BillingCurrency.ISOCode ) );

			var deferred = paymentService as IPaymentFactory;

			if( !( paymentService is IPaymentFactory ) )
				throw new InvalidOperationException( string.Format( "Cannot defer payment request. Please implement interface {0} for payment method service {1}.", typeof( IPaymentFactory ).Name, paymentService.GetType().Name ) );

			var payment = deferred.CreatePayment( request );

			//we must execute the basket pipeline because the payment count will be off until we ExecuteBasketPipeline
			ExecuteBasketPipeline();

			// Technically creating a payment request even though it says create payment - this could large performance overhead
			if( requestPayment )
			{
				payment = paymentService.RequestPayment(request);
			}

			payment.Save();

			return payment;
		}

		private decimal GetRemainingAmountToPay( PurchaseOrder basket )
		{
			var amount = basket.OrderTotal.GetValueOrDefault( 0 ) - basket.PaymentTotal.GetValueOrDefault( 0 );

			var settledAmount = basket.Payments.Where( x => x.PaymentStatus.PaymentStatusId == (int)PaymentStatusCode.New ||
											x.PaymentStatus.PaymentStatusId == (int)PaymentStatusCode.PendingAuthorization ||
											x.PaymentStatus.PaymentStatusId == (int)PaymentStatusCode.Authorized ||
											x.PaymentStatus.PaymentStatusId == (int)PaymentStatusCode.Acquired ).Sum( x => x.Amount );

			if( settledAmount > 0 )
				amount -= settledAmount;

			return amount;
		}

		/// <summary>
		/// This method renders a payment form that implements <see cref="IPaymentWindow"/> on the <seealso cref="PaymentMethodService"/> assigned to the payment identified by the payment key.
		/// </summary>
		/// <param name="paymentIdentifier">Either the paymentId or PurchaseOrderGuid as query strings on the form key=paymentId or key=guid.</param>
		public virtual string RenderPaymentForm( string paymentIdentifier )
		{
			Payment payment;

			int paymentId;
			if( int.TryParse( paymentIdentifier, out paymentId ) )
			{
				payment = PaymentRepository.Select().SingleOrDefault( x => x.PaymentId == paymentId );
			}
			else
			{
				// payment identifier should be guid
				payment = PaymentRepository.Select().SingleOrDefault( x => x.PaymentProperties.Where( y => y.Key == "paymentGuid" && y.Value == paymentIdentifier ).Count() > 0 );
			}

			if( payment == null )
				throw new NullReferenceException( string.Format( "Payment was not found with paymentIdentifier '{0}' as either paymentId or paymentGuid. Verify that the correct value is parsed in the query string.", paymentIdentifier ) );

			var paymentMethodService = payment.PaymentMethod.GetPaymentMethodService();

			var paymentWindow = paymentMethodService as IPaymentWindow;

			if( paymentWindow == null )
				throw new NullReferenceException( string.Format( "PaymentMethod does not implement {0}.", typeof( IPaymentWindow ).Name ) );

			return paymentWindow.RenderPage( new PaymentRequest( payment.PurchaseOrder, payment ) );
		}

		public virtual void RequestPayment( int paymentId )
		{
			var payment = Payment.Get( paymentId );

			if( payment == null )
				throw new InvalidOperationException( string.Format( "Could not find a payment with PaymentId {0}", paymentId ) );

			var order = payment.PurchaseOrder;

			if( payment == null )
				throw new InvalidOperationException( string.Format( "Basket does not contain a payment with the PaymentId of {0}. Make sure you create one with CreatePayment().", paymentId ) );

			// If the payment method is changed in the pipeline, i.e. previous payment method is gone.
			var paymentMethod = payment.PaymentMethod;

			if( paymentMethod == null )
				throw new InvalidOperationException( "Payment does not have payment method set. When creating new payments remember to add the payment method." );

			var paymentService = paymentMethod.GetPaymentMethodService();

			// in case the RequestPayment is called from the start
			if( paymentService == null )
				paymentService = this.PaymentMethodService;

			var request = new PaymentRequest( order, payment );

			var response = paymentService.RequestPayment( request );

			response.Save();
		}

		public virtual string GetPaymentPageUrl( Payment payment )
		{
			return RequestPaymentUrl.GetRequestPaymentUrl( payment, new Dictionary<string, string>
			{
				{
					"requestpayments", "true"
				}
			} );
		}

		/// <summary>
		/// Gets the countries defined in the dataadapter provider.
		/// </summary>
		public virtual ICollection<Country> GetCountries()
		{
			return CountryRepository.Select().Where( x => !x.Deleted ).ToList();
		}

		/// <summary>
		/// Gets shipping methods based on the shipment address in the current basket and the catalog context.
		/// </summary>
		/// <param name="shippingAddressName">The name of the order address of the shipment. If not specfified, a default name is used. The name is bu default DefaultOrderAddressConstants.ShippingAddressName.</param>
		/// <returns>A collection of shipping methods.</returns>
		public virtual ICollection<ShippingMethod> GetShippingMethods( string shippingAddressName = null )
		{
			AssertHasBasket();
			AssertInProductCatalogGroupContext();

			var order = OrderContext.GetBasket( false ).PurchaseOrder;
			var orderAddress = order.GetShippingAddress( shippingAddressName ?? Constants.DefaultShipmentAddressName );

			if( orderAddress == null )
				throw new InvalidOperationException( "No shipping address with name '{0}' found on basket '{1}'. Make sure you create a shipment with an order address assigned to it named '{0}'.".FormatWith( shippingAddressName ?? Constants.DefaultShipmentAddressName, order.BasketId ) );

			var country = orderAddress.Country;

			return GetShippingMethods( this.CatalogContext.CurrentCatalogGroup, country );
		}

		public virtual ShippingMethod GetShippingMethod( string addressName = null )
		{
			AssertHasBasket();
			AssertInProductCatalogGroupContext();

			var shipment = this.OrderContext.GetBasket( false ).PurchaseOrder.Shipments.FirstOrDefault( x => x.ShipmentAddress.AddressName == ( addressName ?? Constants.DefaultShipmentAddressName ) );

			if( shipment != null )
				return shipment.ShippingMethod;

			return null;
		}

		/// <summary>
		/// Gets eligible shipping methods for the specified country. Uses the current catalog context.
		/// </summary>
		/// <param name="country">The country to get shipping to.</param>
		/// <returns>A collection of shipping methods</returns>
		public virtual ICollection<ShippingMethod> GetShippingMethods( Country country )
		{
            var productCatalogGroup = this.CatalogContext.CurrentCatalogGroup;
			return GetShippingMethods(productCatalogGroup, country);
		}

        /// <summary>
		/// Gets eligible shipping methods for the specified country and product catalog group.
		/// </summary>
		/// <param name="productCatalogGroup">Product catalog group</param>
		/// <param name="country">The country to get shipping to.</param>
		/// <returns>A collection of shipping methods</returns>
		public virtual ICollection<ShippingMethod> GetShippingMethods(ProductCatalogGroup productCatalogGroup, Country country)
		{
			return ShippingMethodRepository.Select( x => x.EligibleProductCatalogGroups.Any( pcg => pcg.Guid == productCatalogGroup.Guid ) && x.EligibleCountries.Any( y => y.CountryId == country.CountryId ) ).ToList();
		}

		/// <summary>
		/// Creates a shipment for an order.
		/// </summary>
		/// <param name="shippingMethodId">The shipping method to use for shipping providing id.</param>
		public virtual void CreateShipment(int shippingMethodId, string addressName, bool overwriteExisting = true)
		{
			AssertHasBasket();

			var order = OrderContext.GetBasket( false ).PurchaseOrder;

			var shippingMethod = ShippingMethod.Get( shippingMethodId );
			if( shippingMethod == null )
				throw new ArgumentException( string.Format( "Could not find a shippingMethod with Id '{0}'.", shippingMethodId ) );

			var address = order.GetAddress( addressName );
			if( address == null )
				throw new ArgumentException( string.Format( "Could not find a address with name '{0}'. Please make sure that the PurchaseOrder.OrderAddresses contains an address with the name {0}.", addressName ) );

			var shipmentRequest = new CreateShipmentPipelineArgs( new CreateShipmentRequest
				{
					ShippingMethod = shippingMethod,
					OverwriteExisting = overwriteExisting,
					PurchaseOrder = order,
					ShippingAddress = address
				}, 
				new CreateShipmentResult() );

			CreateShipmentPipeline.Execute( shipmentRequest );

			order.Save();
		}

		/// <summary>
		/// Deletes a shipment. If it's the last shipment, it will remove the last shipment as you always have to have at least one shipment.
		/// </summary>
		public virtual void DeleteShipment( int shipmentId )
		{
			if( !HasBasket() )
				return;

			var order = OrderContext.GetBasket( false ).PurchaseOrder;

			var shipment = order.Shipments.FirstOrDefault( x => x.ShipmentId == shipmentId );

			if( shipment != null )
			{
				var request = new RemoveShipmentPipelineArgs( new RemoveShipmentRequest
					{
						PurchaseOrder = order,
						Shipment = shipment
					},
					new RemoveShipmentResult() );

				RemoveShipmentPipeline.Execute( request );

				order.Save();
			}
		}

        /// <summary>
        /// Gets the shipping information.
        /// </summary>
        /// <param name="addressName">The name of address.</param>
        /// <returns>OrderAddress instance.</returns>
        public OrderAddress GetShippingInformation(string addressName = null)
        {
            return this.GetBasket()
                .GetShippingAddress(addressName ?? Constants.DefaultShipmentAddressName) ?? new OrderAddress();
        }

        /// <summary>
        /// Gets the billing information.
        /// </summary>
        /// <returns>OrderAddress instance.</returns>
        public OrderAddress GetBillingInformation()
        {
            return this.GetBasket()
                .BillingAddress ?? new OrderAddress();
        }

        /// <summary>
        /// Sends an email to the email address specified in the current basket, using the profile on the current catalog.
        /// </summary>
        public virtual void SendEmail( string emailTypeName, string orderNumber )
		{
			AssertHasBasket();

			var receiver = OrderContext.GetBasket( false ).PurchaseOrder.GetBillingAddress();

			if( receiver == null || string.IsNullOrEmpty( receiver.EmailAddress ) )
				throw new InvalidOperationException( ErrorMessages.BillingAddressHasNoEmailAddress );

			SendEmail( receiver.EmailAddress, emailTypeName, orderNumber );
		}

		/// <summary>
		/// Sends an email to the specified email address, using the profile on the current catalog.
		/// </summary>
		/// <param name="receiverEmailAddress">Email address of the receiving customer.</param>
		/// <param name="emailTypeName">Name of the email type. (to look up in Settings / Emails / Email Profile / (name) / EmailType.</param>
		/// <param name="orderNumber">The order number. The ITransactionLibrary will through the catalog context know which catalog is used, and it will then fetch the EmailProfile assigned to the catalog.</param>
		public virtual void SendEmail( string receiverEmailAddress, string emailTypeName, string orderNumber )
		{
			AssertInProductCatalogGroupContext();
			
			var to = new MailAddress( receiverEmailAddress );

			var emailProfile = EmailProfileRepository.Select().Where(profile => profile.Guid == this.CatalogContext.CurrentCatalogGroup.EmailProfile.Guid).SingleOrDefault();
			
			EmailService.Send( 
				LocalizationContext, 
				emailProfile, 
				emailTypeName, 
				to, 
				new Dictionary<string, string>
				{
					{ "orderNumber", orderNumber }
				} );
		}

		private void AssertInProductCatalogGroupContext()
		{
			if( CatalogContext.CurrentCatalogGroup == null )
				throw new ConfigurationErrorsException( ErrorMessages.NoProductCatalogGroupSupportingUrl );
		}

		private static ILocalizationContext LocalizationContext
		{
			get { return ObjectFactory.Instance.Resolve< ILocalizationContext >(); }
		}

		/// <summary>
		/// Formats an amount as a currency specified by the amount parameter. Use this method for display / formatting of currency values on order confirmation and receipt pages and such.
		/// </summary>
		/// <param name="amount">Format an amount.</param>
		/// <returns>A string representation of the amount.</returns>
		public virtual string FormatCurrency( string amount )
		{
			return FormatCurrency( amount, LocalizationContext.CurrentCultureCode );
		}

		/// <summary>
		/// Formats an amount as a currency specified by the amount parameter. Use this method for display / formatting of currency values on order confirmation and receipt pages and such.
		/// </summary>
		/// <param name="amount">Format an amount.</param>
		/// <returns>A string representation of the amount.</returns>
		public virtual string FormatCurrency( decimal? amount )
		{
			return FormatCurrency( amount, LocalizationContext.CurrentCultureCode );
		}

		/// <summary>
		/// Formats an amount as a currency specified by the amount parameter. Use this method for display / formatting of currency values on order confirmation and receipt pages and such.
		/// </summary>
		/// <param name="amount">Format an amount</param>
		/// <param name="cultureCode">The c-sharp culture code, for which the amount will be formatted as the currency of (i.e. using the currency symbol).</param>
		/// <returns>A string representation of the amount</returns>
		public virtual string FormatCurrency( string amount, string cultureCode )
		{
			string result = "NaN";

			decimal parsedAmount;

			//The amount shouldn't be garbled by culture code specifics, if it is then its a bug
			if(decimal.TryParse( amount, NumberStyles.Number, new CultureInfo("en-us"), out parsedAmount))
			{
				result =  FormatCurrency(parsedAmount, cultureCode);
			}

			return result;
		}

		/// <summary>
		/// Formats an amount as a currency specified by the amount parameter. Use this method for display / formatting of currency values on order confirmation and receipt pages and such.
		/// </summary>
		/// <param name="amount">Format an amount</param>
		/// <param name="cultureCode">C-sharp culture code, for which the amount will be formatted as the currency of (i.e. using the currency symbol).</param>
		/// <returns>A string representation of the amount</returns>
		public virtual string FormatCurrency( decimal? amount, string cultureCode )
		{
			if( amount == null )
				return "NaN";

			return amount.Value.ToString( "N", new CultureInfo( cultureCode ) );
		}
	}
}
