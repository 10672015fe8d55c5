using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.AddToBasket;
using ZenvaLix.Pipelines.CreateShipment;
using ZenvaLix.Pipelines.RemoveShipment;

namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// Purchase Order table
    /// </summary>
    public class PurchaseOrder : IEntity, IAuditModifiedEntity, ICloneable<PurchaseOrder>, ICloneable
    {
        /// <summary>
        /// Cached on first call so the hash stays fixed for the object's lifetime; an unsaved order
        /// (id 0) keeps hash 0 even after it is saved and gets a real id.
        /// </summary>
        private int? _hashCode;
        /// <summary>
        /// When set, this repository is used as is and the licence check in GetRepo is skipped.
        /// </summary>
        internal static IRepository<PurchaseOrder> _repo;

        private ICollection<OrderProperty> _orderProperties = new List<OrderProperty>();
        private ICollection<Shipment> _shipments = new List<Shipment>();
        private ICollection<OrderLine> _orderLines = new List<OrderLine>();
        private ICollection<OrderStatusAudit> _orderStatusAudits = new List<OrderStatusAudit>();
        private ICollection<Payment> _payments = new List<Payment>();
        private ICollection<OrderAddress> _orderAddresses = new List<OrderAddress>();
        private ICollection<Discount> _discounts = new List<Discount>();

        /// <summary>
        /// Gets the order id.
        /// </summary>
        public virtual int Id
        {
            get { return OrderId; }
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // The first read fixes the value; changing OrderId afterwards does not change the
            // hash.
            if (!_hashCode.HasValue)
            {
                _hashCode = Id.GetHashCode();
            }
            return _hashCode.Value;
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals(object obj)
        {
            PurchaseOrder other = obj as PurchaseOrder;
            if (other == null)
                return false;

            var objId = Id;
            var otherId = other.Id;
            
            // Two unsaved orders (both id 0) are equal only when they are the same instance;
            // otherwise every new order would equal every other new order.
            if (Object.Equals(otherId, default(int)) && Object.Equals(objId, default(int)))
            {
                // The overloaded == ends up back in Equals, but ReferenceEquals settles it first,
                // so this does not recurse.
                return (this == obj);
            }

            // Once either side has an id, equality is by id alone, so two separately loaded copies
            // of one row are equal.
            return objId.Equals(otherId);
        }

        /// <summary>
        /// A order can only be equal to another if the order id's are the same
        /// </summary>
        /// <param name="x">The first order.</param>
        /// <param name="y">The second order.</param>
        /// <returns></returns>
        public static bool operator ==(PurchaseOrder x, PurchaseOrder y)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(x, y))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)x == null) || ((object)y == null))
            {
                return false;
            }
            // Both sides are non-null here, so Equals applies the id rule.
            return x.Equals(y);
        }

        /// <summary>
        /// Determines if two order are not equal based on the order ids
        /// </summary>
        /// <param name="x">The first order.</param>
        /// <param name="y">The second order.</param>
        /// <returns></returns>
        public static bool operator !=(PurchaseOrder x, PurchaseOrder y)
        {
            return !(x == y);
        }

		/// <summary>
		/// Enums.
		/// </summary>
		public enum StatusCode : int
		{
			/// <summary>
			/// 1 - Basket. 
			/// </summary>
			Basket = 1,

			/// <summary>
			/// 2 - Order. 
			/// </summary>
			Order = 2

		}

        /// <summary>
        /// Gets or protected sets the order id.
        /// </summary>
        /// <value>The order id.</value>
        public virtual int OrderId { get; protected set; }
        /// <summary>
        /// Gets or sets the order number.
        /// </summary>
        /// <value>The order number.</value>
        public virtual string OrderNumber { get; set; }
        /// <summary>
        /// Gets or sets the created date.
        /// </summary>
        /// <value>The created date.</value>
        public virtual DateTime CreatedDate { get; set; }
        /// <summary>
        /// Gets or sets the completed date.
        /// </summary>
        /// <value>The completed date.</value>
        public virtual DateTime? CompletedDate { get; set; }
        /// <summary>
        /// Gets or sets the note.
        /// </summary>
        /// <value>The note.</value>
        public virtual string Note { get; set; }
        /// <summary>
        /// Gets or sets the basket id.
        /// </summary>
        /// <value>The basket id.</value>
        public virtual Guid BasketId { get; set; }
        /// <summary>
        /// Gets or sets the VAT.
        /// </summary>
        /// <value>The VAT.</value>
        public virtual decimal? VAT { get; set; }
        /// <summary>
        /// Gets or sets the order total.
        /// </summary>
        /// <value>The order total.</value>
        public virtual decimal? OrderTotal { get; set; }
        /// <summary>
        /// Gets or sets the shipping total.
        /// </summary>
        /// <value>The shipping total.</value>
        public virtual decimal? ShippingTotal { get; set; }
        /// <summary>
        /// Gets or sets the payment total.
        /// </summary>
        /// <value>The payment total.</value>
        public virtual decimal? PaymentTotal { get; set; }
        /// <summary>
        /// Gets or sets the tax total.
        /// </summary>
        /// <value>The tax total.</value>
        public virtual decimal? TaxTotal { get; set; }
        /// <summary>
        /// Gets or sets the sub total.
        /// </summary>
        /// <value>The sub total.</value>
        public virtual decimal? SubTotal { get; set; }
        /// <summary>
        /// Gets or sets the guid.
        /// </summary>
        /// <value>The guid.</value>
        public virtual Guid OrderGuid { get; set; }
        
        /// <summary>
        /// Gets or sets the modified on, this date is updated automatically when saving the object.
        /// </summary>
        /// <value>
        /// The modified on.
        /// </value>
        public virtual DateTime ModifiedOn { get; set; }


        /// <summary>
        /// Gets or sets the culture code.
        /// </summary>
        /// <value>The culture code.</value>
        public virtual string CultureCode { get; set; }

        /// <summary>
        /// Gets or sets the discount.
        /// </summary>
        /// <value>The discount.</value>
        public virtual decimal? Discount { get; set; }
        /// <summary>
        /// Gets or sets the discount total.
        /// </summary>
        /// <value>The discount total.</value>
        public virtual decimal? DiscountTotal { get; set; }
                
        /// <summary>
        /// Every static query and every Save or Delete passes through here, so the licence is
        /// checked on each call unless _repo is set.
        /// </summary>
        internal static IRepository<PurchaseOrder> GetRepo()
        {
            if(_repo != null)
				return _repo;

			// Runs before the repository is resolved, so nothing reaches the store until this
			// returns.
			LicensingService.AuthenticateLicense();

            // The result is not stored in _repo, so each call resolves again and checks the
            // licence again.
            return ObjectFactory.Instance.Resolve<IRepository<PurchaseOrder>>();
        }

        public static PurchaseOrder Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static PurchaseOrder SingleOrDefault(Expression<Func<PurchaseOrder, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static PurchaseOrder FirstOrDefault(Expression<Func<PurchaseOrder, bool>> expression)
        {
            // Unlike SingleOrDefault, this does not fail when more than one order matches; it
            // takes the first.
            return GetRepo().Select(expression).FirstOrDefault();
        }

        public static bool Exists(Expression<Func<PurchaseOrder, bool>> expression)
        {
            // The predicate is applied to the full queryable from All().
            return All().Any(expression);
        }

        public static IList<PurchaseOrder> Find(Expression<Func<PurchaseOrder, bool>> expression)
        {
            return GetRepo().Select(expression).ToList<PurchaseOrder>();
        }

        public static IQueryable<PurchaseOrder> All()
        {
            return GetRepo().Select();
        }

        public virtual void Save()
        {
            GetRepo().Save(this);
        }

        public virtual void Delete()
        {
            GetRepo().Delete(this);
        }

        public static void Delete(Expression<Func<PurchaseOrder, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }

        private Customer _customer;
        /// <summary>
        /// Gets or sets the customer id.
        /// </summary>
        /// <value>The customer id.</value>
        public virtual Customer Customer
        {
            get
            {
                return _customer;
            }
            set
            {
                _customer = value;
            }
        }

        /// <summary>
        /// Gets or sets the order status.
        /// </summary>
        /// <value>The order status.</value>
        public virtual OrderStatus OrderStatus { get;  set; }

        /// <summary>
        /// Gets or sets the product catalog group.
        /// </summary>
        /// <value>The product catalog group.</value>
        public virtual ProductCatalogGroup ProductCatalogGroup { get; set; }

        /// <summary>
        /// Returns true if the order is a basket
        /// </summary>
        public virtual bool IsBasket
        {
            get
            {
                // Throws NullReferenceException when OrderStatus is null, for example on a new
                // order before a status is set.
                return OrderStatus.OrderStatusId == (int)StatusCode.Basket;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has billing address.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has billing address; otherwise, <c>false</c>.
        /// </value>
        public virtual bool HasBillingAddress
        {
            get { return BillingAddress != null; }
        }

        /// <summary>
        /// Gets the billing address.
        /// </summary>
        /// <returns></returns>
        public virtual OrderAddress GetBillingAddress()
        {
            return BillingAddress;
        }

        /// <summary>
        /// This method is obsolete. Original description: Create shipment from an order, shipping method and a shipping address.
        /// </summary>
        [Obsolete("Use the create shipment pipeline instead")]
        public virtual Shipment CreateShipment(ShippingMethod shippingMethod, OrderAddress shippingAddress)
        {
            if (shippingMethod == null)
                throw new ArgumentNullException("shippingMethod");

            if (shippingAddress == null)
                throw new ArgumentNullException("shippingAddress");

            return CreateShipment(shippingMethod, shippingAddress, false);
        }
        
        /// <summary>
        /// This method is obsolete. Original description: Create shipment from an order, shipping method and a shipping address. Set overwrite existing if an existing shipment with same shipping address exists.
        /// </summary>
        [Obsolete("Use the create shipment pipeline instead")]
        public virtual Shipment CreateShipment(ShippingMethod shippingMethod, OrderAddress shippingAddress, bool overwriteExisting) {
            // The obsolete overload that takes three arguments does no null checks; the pipeline
            // gets whatever is passed.
            IPipeline<IPipelineArgs<CreateShipmentRequest , CreateShipmentResult>> pipeline = PipelineFactory.Create<IPipelineArgs<CreateShipmentRequest, CreateShipmentResult>>("CreateShipment");
            var createShipmentRequest = new CreateShipmentRequest() { ShippingMethod = shippingMethod, OverwriteExisting = overwriteExisting, PurchaseOrder = this, ShippingAddress = shippingAddress};
            var args = new CreateShipmentPipelineArgs(createShipmentRequest, new CreateShipmentResult());

            pipeline.Execute(args);

            // Returns whatever Shipment the pipeline stored on the response; it can be null if no
            // step set it.
            return args.Response.Shipment;
        }

        /// <summary>
        /// Gets or sets the <see cref="System.String"/> with the specified key.
        /// </summary>
        /// <value></value>
        public virtual string this[string key]
        {
            get
            {
                // Looks only at order-level properties; properties tied to an order line are
                // ignored.
                OrderProperty tmp = GetOrderProperty(key);

                if (tmp != null)
                    return tmp.Value;

                // Null means "never set", whereas a property that was set to null reads back as
                // "".
                return null;
            }
            set
            {
                OrderProperty op = GetOrderProperty(key);

                // handle null as empty string
                if (op == null)
                {
                    //for new orderproperties we want to set null as empty string. 
                    //Since we had null as the return value when no property were set, we want to return null in that case.

                    //the orderproperty is newly created so we handle null as empty string
                    op = new OrderProperty { Order = this, Key = key };
                    // AddOrderProperty sets OrderLine to null, so the new property stays at order
                    // level.
                    AddOrderProperty(op);
                }

                // Null or empty is stored as "", so once a key exists the getter returns "" rather
                // than null for it.
                if (string.IsNullOrEmpty(value))
                {
                    op.Value = "";
                    return;
                }
                op.Value = value;
            }
        }

        private OrderProperty GetOrderProperty(string key)
        {
            // The key match ignores case, so "Foo" and "FOO" are the same property.
            // SingleOrDefault throws when two order-level properties differ only in case, and
            // key.ToUpper throws when key is null.
            return OrderProperties.SingleOrDefault(x => x.Key.ToUpper() == key.ToUpper() && x.OrderLine == null);
        }

        /// <summary>
        /// Gets all orderproperties with no reference to orderlines. 
        /// </summary>
        /// <returns></returns>
        public virtual ICollection<OrderProperty> GetOrderProperties()
        {
            // A new list is returned, so adding to or removing from it does not change the order.
            return OrderProperties.Where(x => x.OrderLine == null).ToList();
        }

        /// <summary>
        /// Gets or sets the billing currency.
        /// </summary>
        /// <value>The billing currency.</value>
        public virtual Currency BillingCurrency { get; set; }

        /// <summary>
        /// Gets or sets the billing address.
        /// </summary>
        /// <value>The billing address.</value>
        public virtual OrderAddress BillingAddress { get; set; }

        /// <summary>
        /// Gets the address for a specific shipment
        /// </summary>
        /// <param name="addressName"></param>
        /// <returns></returns>
        public virtual OrderAddress GetShippingAddress(string addressName)
        {
            // Checks the address name on each shipment in turn and returns the first match; a
            // shipment with no address throws NullReferenceException.
            foreach (var shipment in Shipments)
            {
                if (shipment.ShipmentAddress.AddressName == addressName)
                    return shipment.ShipmentAddress;
            }

            return null;
        }

        /// <summary>
        /// Gets a order address
        /// </summary>
        /// <param name="addressName"></param>
        /// <returns></returns>
        public virtual OrderAddress GetAddress(string addressName)
        {
            // Only OrderAddresses is searched; shipment addresses not added here are not found.
            return OrderAddresses.FirstOrDefault(x => x.AddressName == addressName);
        }

        /// <summary>
        /// Gets the collection of OrderProperties of the order.
        /// </summary>
        /// <value>The order properties.</value>
        public virtual ICollection<OrderProperty> OrderProperties
        {
            get
            {
                return _orderProperties;
            }
            protected set
            {
                _orderProperties = value;
            }
        }

        /// <summary>
        /// Gets the collection of shipments on the order.
        /// </summary>
        /// <value>The shipments.</value>
        public virtual ICollection<Shipment> Shipments
        {
            get
            {
                return _shipments;
            }
            protected set
            {
                _shipments = value;
            }
        }       

        /// <summary>
        /// Gets the collection of orderlines that belong to the order.
        /// </summary>
        /// <value>The order lines.</value>
        public virtual ICollection<OrderLine> OrderLines
        {
            get
            {
                return _orderLines;
            }
            protected set
            {
                _orderLines = value;
            }
        }

        /// <summary>
        /// Gets the order status audits.
        /// </summary>
        /// <value>The order status audits.</value>
        public virtual ICollection<OrderStatusAudit> OrderStatusAudits
        {
            get
            {
                return _orderStatusAudits;
            }
            protected set
            {
                _orderStatusAudits = value;
            }
        }

        /// <summary>
        /// Gets the payments.
        /// </summary>
        /// <value>The payments.</value>
        public virtual ICollection<Payment> Payments
        {
            get
            {
                return _payments;
            }
            protected set
            {
                _payments = value;
            }
        }

        /// <summary>
        /// Gets or protected sets the order addresses.
        /// </summary>
        /// <value>The order addresses.</value>
        public virtual ICollection<OrderAddress> OrderAddresses
        {
            get
            {
                return _orderAddresses;
            }
            protected set
            {
                _orderAddresses = value;
            }
        }

        
        /// <summary>
        /// Gets or sets the discounts.
        /// </summary>
        /// <value>The discounts.</value>
        public virtual ICollection<Discount> Discounts
        {
            get
            {
                return _discounts;
            }
            set
            {
                _discounts = value;
            }
        }

        /// <summary>
        /// Adds a order address to the order
        /// </summary>
        /// <param name="orderAddress">The order address.</param>
        public virtual void AddOrderAddress(OrderAddress orderAddress)
        {
            if (orderAddress == null)
                throw new ArgumentNullException("orderAddress");

            // The back-reference is set before the add so the child points at this order when it
            // joins the collection.
            orderAddress.PurchaseOrder = this;
            OrderAddresses.Add(orderAddress);
        }

        /// <summary>
        /// Adds the order line.
        /// </summary>
        /// <param name="orderLine">The order line.</param>
        public virtual void AddOrderLine(OrderLine orderLine)
        {
            if (orderLine == null)
                throw new ArgumentNullException("orderLine");

            orderLine.PurchaseOrder = this;
            OrderLines.Add(orderLine);
        }

        /// <summary>
        /// Removes and orderline from the order
        /// </summary>
        /// <param name="orderLine">The order line.</param>
        public virtual void RemoveOrderLine(OrderLine orderLine)
        {
            //Only remove a discount if its only attached to the orderline being removed
            while (orderLine.Discounts.Count(x => x.OrderLines.Count == 1) > 0)
            {
                // Removes the first discount on the line that is attached to this line alone.
                // The loop ends only when no discount on the line has
                // exactly one order line left, so RemoveDiscount has to detach the discount from
                // this line on every pass.
                RemoveDiscount(orderLine.Discounts.First(x => x.OrderLines.Count == 1));
            }

            foreach (var shipment in Shipments)
            {
                // The line is detached from every shipment first, so no shipment keeps a line the
                // order no longer has.
                shipment.RemoveOrderLine(orderLine);
		    }

            OrderLines.Remove(orderLine);
        }

        /// <summary>
        /// Adds the order property.
        /// </summary>
        /// <param name="orderProperty">The order property.</param>
        public virtual void AddOrderProperty(OrderProperty orderProperty)
        {
            if (orderProperty == null)
                throw new ArgumentNullException("orderProperty");

            orderProperty.Order = this;
            // Clearing OrderLine makes this an order-level property, visible through the indexer
            // and GetOrderProperties.
            orderProperty.OrderLine = null;
            OrderProperties.Add(orderProperty);
        }

        /// <summary>
        /// Removes the OrderProperty on the Order
        /// </summary>
        /// <param name="property"></param>
        public virtual void RemoveOrderProperty(OrderProperty property)
        {
            OrderProperties.Remove(property);
        }

        /// <summary>
        /// Add orderstatusaudit to the order
        /// </summary>
        /// <param name="orderStatusAudit"></param>
        public virtual void AddOrderStatusAudit(OrderStatusAudit orderStatusAudit)
        {
            if (orderStatusAudit == null)
                throw new ArgumentNullException("orderStatusAudit");

            orderStatusAudit.PurchaseOrder = this;
            OrderStatusAudits.Add(orderStatusAudit);
        }

        /// <summary>
        /// Add a payment to the order
        /// </summary>
        /// <param name="payment"></param>
        public virtual void AddPayment(Payment payment)
        {
            if (payment == null)
                throw new ArgumentNullException("payment");

            payment.PurchaseOrder = this;
            Payments.Add(payment);
        }      

        /// <summary>
        /// Add a shipment to the order
        /// </summary>
        public virtual void AddShipment(Shipment shipment)
        {
            if (shipment == null)
                throw new ArgumentNullException("shipment");

            shipment.PurchaseOrder = this;
            Shipments.Add(shipment);
        }

        /// <summary>
        /// This method is obsolete.
        /// </summary>
        [Obsolete("Use the remove shipment pipeline instead")]
        public virtual void RemoveShipment(Shipment shipment) {
            IPipeline<IPipelineArgs<RemoveShipmentRequest, RemoveShipmentResult>> pipeline = PipelineFactory.Create<IPipelineArgs<RemoveShipmentRequest, RemoveShipmentResult>>("RemoveShipment");
            var request = new RemoveShipmentRequest() { PurchaseOrder = this, Shipment = shipment };
            var args = new RemoveShipmentPipelineArgs(request, new RemoveShipmentResult());

            pipeline.Execute(args);
        }

        /// <summary>
        /// Adds a discount to the order
        /// </summary>
        /// <param name="discount">The discount.</param>
        public virtual void AddDiscount(Discount discount)
        {
            if (discount == null)
                throw new ArgumentNullException("discount");

            Discounts.Add(discount);
            discount.PurchaseOrder = this;
        }

        /// <summary>
        /// Removes a discount from the order
        /// </summary>
        /// <param name="discount">The discount.</param>
        public virtual void RemoveDiscount(Discount discount)
        {
            if (discount == null)
                throw new ArgumentNullException("discount");

            Discounts.Remove(discount);
            // After the order-level removal the discount is removed from every order line and
            // shipment; order lines get it twice, from the loop and from ForEach.
            foreach(var order in OrderLines)
            {
				order.RemoveDiscount(discount);
            }

            OrderLines.ForEach(x => x.RemoveDiscount(discount));
            Shipments.ForEach(x => x.RemoveDiscount(discount));
        }

        /// <summary>
        /// Create a new order property on the order
        /// </summary>
        /// <param name="key"></param>
        public virtual OrderProperty NewOrderProperty(string key)
        {
            var orderProperty = new OrderProperty();
            orderProperty.Key = key;
            orderProperty.Order = this;
            AddOrderProperty(orderProperty);
            return orderProperty;
        }

        /// <summary>
        /// Clear payments.
        /// </summary>
        public virtual void ClearPayments()
        {
            // Only payments whose status id is 1 or 10000001 are removed; all others stay. ToList
            // takes a copy first so the collection is not changed while it is being enumerated.
            var paymentsToRemove = Payments.Where(x => x.PaymentStatus.PaymentStatusId == 1 || x.PaymentStatus.PaymentStatusId == 10000001).ToList();

            foreach (var payment in paymentsToRemove)
                Payments.Remove(payment);
        }

        /// <summary>
        /// Removes a specific payment
        /// </summary>
        public virtual void RemovePayment(Payment payment)
        {
            Payments.Remove(payment);
        }

        /// <summary>
        /// Modified by
        /// </summary>
        public virtual string ModifiedBy
        {
            get
            {
                // Always null, and the setter discards its value, so nothing is ever stored here.
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets the GUID.
        /// </summary>
        /// <value>The GUID.</value>
        public virtual Guid Guid {get;set;} = System.Guid.NewGuid();

        /// <summary>
        /// This method is obsolete. Original description: Adds the product.
        /// </summary>
        [Obsolete("AddProduct is deprecated, please use TransactionLibrary.AddToBasket or AddToBasket pipeline.")]
        public virtual OrderLine AddProduct(PriceGroup priceGroup, Product product, int quantity)
        {
            return AddProduct(priceGroup, product, quantity, true);
        }

        /// <summary>
        /// This method is obsolete. Original description: Adds the product.
        /// </summary>
        [Obsolete("AddProduct is deprecated, please use TransactionLibrary.AddToBasket or AddToBasket pipeline.")]
        public virtual OrderLine AddProduct(PriceGroup priceGroup, Product product, int quantity, bool addToExistingLine)
        {
            // ExecuteBasketPipeline is false, so only the add-to-basket step runs and the basket
            // totals are not recalculated.
            AddToBasketRequest request = new AddToBasketRequest(true);
            request.PriceGroup = priceGroup;
            request.Product = product;
            request.PurchaseOrder = this;
            request.Quantity = quantity;
            request.AddToExistingOrderLine = addToExistingLine;
            request.ExecuteBasketPipeline = false;

            AddToBasketResponse response = new AddToBasketResponse();

            var args = new AddToBasketPipelineArgs(request, response);

            ObjectFactory.Instance.Resolve<IPipeline<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>>>("AddToBasket").Execute(args);

            return args.Response.OrderLine;
        }

        /// <summary>
        /// This method is obsolete. Original description: Adds the product.
        /// </summary>
        [Obsolete("AddProduct is deprecated, please use TransactionLibrary.AddToBasket or AddToBasket pipeline.")]
        public virtual OrderLine AddProduct(PriceGroup priceGroup, Product product, int quantity, decimal unitPrice, decimal unitTax, bool addToExistingLine)
        {
            var request = new AddToBasketRequest(true);
            request.PriceGroup = priceGroup;
            request.Product = product;
            request.PurchaseOrder = this;
            request.Quantity = quantity;
            // Price and tax are read in the price group's currency; a null priceGroup throws here.
            request.UnitPrice = new Money(unitPrice, priceGroup.Currency);
            request.UnitTax = new Money(unitTax, priceGroup.Currency);
            request.AddToExistingOrderLine = addToExistingLine;
            request.ExecuteBasketPipeline = false;

            var response = new AddToBasketResponse();

            var args = new AddToBasketPipelineArgs(request, response);

            ObjectFactory.Instance.Resolve<IPipeline<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>>>("AddToBasket").Execute(args);

            return args.Response.OrderLine;
        }

        /// <summary>
        /// Clone
        /// </summary>
        public virtual PurchaseOrder Clone()
        {
            // The clone has no OrderId, so it counts as unsaved, and it gets a fresh Guid.
            // Shipments, payments, discounts, status audits, customer and order number are not
            // carried over.
            var clone = new PurchaseOrder();
            clone.BillingCurrency = BillingCurrency;
            // The same BillingAddress instance is shared with the source, while OrderAddresses
            // below are cloned; the clone's billing address is therefore not among its own
            // addresses.
            clone.BillingAddress = BillingAddress;
            clone.ProductCatalogGroup = ProductCatalogGroup;
            clone.OrderStatus = OrderStatus;
            clone.OrderTotal = OrderTotal;
            clone.PaymentTotal = PaymentTotal;
            clone.SubTotal = SubTotal;
            clone.ShippingTotal = ShippingTotal;
            clone.TaxTotal = TaxTotal;
            clone.VAT = VAT;
            clone.CreatedDate = CreatedDate;
            clone.CompletedDate = CompletedDate;
            
            // Only order-level properties are copied here; line-level properties are copied with
            // their lines below.
            foreach(var orderProperty in GetOrderProperties())
            {
                clone.AddOrderProperty(orderProperty.Clone());
            }

            foreach (var orderLine in OrderLines)
            {
                var orderLineClone = orderLine.Clone();
                clone.AddOrderLine(orderLineClone);

                foreach (var orderProperty in orderLine.OrderProperties)
                {
                    var orderLinePropertyClone = orderProperty.Clone();
					// Order is set to the clone because the line property's own Clone may still
					// refer to the source order.
					orderLinePropertyClone.Order = clone;
                    orderLineClone.AddOrderProperty(orderLinePropertyClone);
                }
            }

            foreach (var orderAddress in OrderAddresses)
            {
                clone.AddOrderAddress(orderAddress.Clone());
            }

            return clone;
        }

        #region implemented "ICloneable"
        object ICloneable.Clone()
        {
            return Clone();
        }
        #endregion
    }

}
