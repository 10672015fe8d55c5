using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix.Transactions;
using IoC = ZenvaLix.Infrastructure.ObjectFactory;


namespace ZenvaLix.EntitiesV2
{
    /// <summary>Encapsulates a OrderLine.</summary>		
    public class OrderLine : IAuditCreatedEntity, IEntity, ICloneable<OrderLine>, System.ICloneable
    {

        private int? _hashCode;

        public virtual int Id
        {
            get
            {
                return OrderLineId;
            }
        }

        /// <summary>
        /// The hash is computed once so a line placed in a set before saving keeps the same bucket
        /// after OrderLineId is assigned.
        /// </summary>
        public override int GetHashCode()
        {
            if (!_hashCode.HasValue)
            {
                _hashCode = Id.GetHashCode();
            }

            return _hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            OrderLine item = obj as OrderLine;
            if (item == null)
            {
                return false;
            }

            // New lines all have OrderLineId 0, so two unsaved lines are equal only if they are
            // the same object.
            bool bothAreTransientWithSameId = object.Equals(item.Id, 0) && object.Equals(this.Id, 0);
            if (bothAreTransientWithSameId)
            {
                return object.ReferenceEquals(this, obj);
            }

            return this.Id.Equals(item.Id);
        }

        public static bool operator ==(OrderLine x, OrderLine y)
        {
            if ((object)x == (object)y)
            {
                return true;
            }

            if ((object)x == null || (object)y == null)
            {
                return false;
            }
            return x.Equals(y);
        }

        public static bool operator !=(OrderLine x, OrderLine y)
        {
            return !(x == y);
        }


        /// <summary>Gets or sets the order line id.</summary>
        public virtual int OrderLineId { get; protected set; }


		/// <summary>Gets or sets the sku.</summary>
		public virtual string Sku {get;set;}

        /// <summary>Gets or sets the product name.</summary>
        public virtual string ProductName { get; set; }

        /// <summary>Gets or sets the price. Master for calculations.</summary>
        public virtual decimal Price { get; set; }

        /// <summary>Gets or sets the quantity.</summary>
        public virtual int Quantity { get; set; }

        /// <summary>Gets or sets the order line creation date.</summary>
        public virtual DateTime CreatedOn { get; set; }

        /// <summary>Gets or sets the discount. Should always be total for all units of the product that this line represents.</summary>
        public virtual decimal Discount { get; set; }

        /// <summary>Gets or sets the VAT. Should always be total for all units of the product that this line represents.</summary>
        /// /// <remarks>
        /// <para>
        /// <code>new Money(old_value * number_of_units, currency).Amount;</code>
        /// </para>
        /// </remarks>
        public virtual decimal VAT { get; set; }

        /// <summary>
        /// Nullable, so an order line can carry no stored total, separate from a total of zero.
        /// </summary>
        public virtual decimal? Total { get; set; }

        /// <summary>Gets or sets the VAT Rate used for calculation.</summary>
        /// <remarks>
        /// <para>
        /// The VAT Rate should always be taken from the product the order line represents.
        /// </para>
        /// <para>
        /// <code>decimal vatRate = (new Money(line.VAT,currency).Divide(line.Price * line.Quantity)).Amount;</code>
        /// </para>
        /// </remarks>
        public virtual decimal VATRate { get; set; }
        /// <summary>Gets or sets variant sku, if product is a variant sku is unique per variant.</summary>
        public virtual string VariantSku { get; set; }



        /// <summary>Gets or sets the unit discount.</summary>
        /// <remarks>
        /// <para>
        /// <code>new Money(OrderLine.Discount / OrderLine.Quantity, currency);</code>
        /// </para>
        /// </remarks>
        public virtual decimal? UnitDiscount { get; set; }

        /// <summary>Gets or sets the created by.</summary>
        public virtual string CreatedBy { get; set; }

        internal static IRepository<OrderLine> _repo;
        /// <summary>Gets or sets the discounts.</summary>
        private ICollection<Discount> _discounts = new List<Discount>();

        /// <summary>
        /// When _repo is set the licence check and container lookup are skipped; otherwise the
        /// licence is authenticated on every call.
        /// </summary>
        internal static IRepository<OrderLine> GetRepo()
        {
            if (_repo != null)
                return _repo;

            LicensingService.AuthenticateLicense();

            return IoC.Instance.Resolve<IRepository<OrderLine>>();
        }

        /// <summary>Generic method for getting any order line object.</summary>
        /// <returns>An order line object</returns>
        public static OrderLine Get(object id)
        {
            return GetRepo().Get(id);
        }

        /// <summary>Gets an order line object.</summary>
        /// <returns>An order line object</returns>
        public static OrderLine SingleOrDefault(System.Linq.Expressions.Expression<Func<OrderLine, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static OrderLine FirstOrDefault(System.Linq.Expressions.Expression<Func<OrderLine, bool>> expression)
        {
            // Returns the first matching line without SingleOrDefault's check that only one
            // matches.
            return GetRepo().Select(expression).FirstOrDefault();
        }

        public static bool Exists(System.Linq.Expressions.Expression<Func<OrderLine, bool>> expression)
        {
            return OrderLine.All().Any(expression);
        }

        /// <summary>Finds order line objects from a query object.</summary>
        public static IList<OrderLine> Find(System.Linq.Expressions.Expression<Func<OrderLine, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }


        /// <summary>Returns a list of all available order line objects.</summary>
        /// <returns>A list of order line objects.</returns>
        public static IQueryable<OrderLine> All()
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

        public static void Delete(System.Linq.Expressions.Expression<Func<OrderLine, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }

        public virtual Guid Guid { get; set; } = System.Guid.NewGuid();


        public OrderLine()
        {
            // The collection is created here so the indexer and AddOrderProperty can add to a new
            // line without a null check.
            OrderProperties = new List<OrderProperty>();
        }

        /// <summary>DEPRECATED: Gets or sets the current order line's value if the given key exists otherwise it adds the key to the order line's property list.</summary>
        public virtual string this[string key]
        {
            get
            {
                // Unlike the payment indexer, reading a missing key returns null and adds nothing.
                OrderProperty orderProperty = GetOrderProperty(key);
                if (orderProperty != null)
                {
                    return orderProperty.Value;
                }
                return null;
            }

            set
            {
                // Writing a missing key creates the property, which requires PurchaseOrder to be
                // set first or AddOrderProperty throws.
                OrderProperty orderProperty = GetOrderProperty(key);
                if (orderProperty == null)
                {
                    orderProperty = new OrderProperty() { Key = key };
                    AddOrderProperty(orderProperty);
                }

                // Null and empty values are both stored as an empty string, so a set value reads
                // back as empty, never null.
                if (string.IsNullOrEmpty(value))
                {
                    orderProperty.Value = "";
                    return;
                }

                orderProperty.Value = value;
            }
        }

        /// <summary>
        /// Appends the given orderProperty to the OrderProperties and sets the internal reference to the Order.
        /// </summary>
        /// <param name="orderProperty">The orderProperty which should be appended to the OrderProperties collection.</param>
        public virtual void AddOrderProperty(OrderProperty orderProperty)
        {
            // The property records both the line and its order, so the order must be known first;
            // this check runs before the null check on the argument.
            if (PurchaseOrder == null)
                throw new InvalidOperationException("Cannot add orderProperty to the orderline. As the Order property of the line has not been set");

            if (orderProperty == null)
                throw new ArgumentNullException("orderProperty");

            orderProperty.OrderLine = this;
            orderProperty.Order = this.PurchaseOrder;
            OrderProperties.Add(orderProperty);
        }

        /// <summary>Returns the with the given Key from the OrderProperties collection.</summary>
        /// <param name="key">The key of the order property that should be retrieved.</param>
		/// <returns>If the order line doesn't contain the property then it returns null.</returns>
        public virtual OrderProperty GetOrderProperty(string key)
        {
            // Throws if two properties share the key; returns null when none has it.
            return OrderProperties.SingleOrDefault(x => x.Key == key);
        }

        /// <summary>Gets the order line's Order Properties</summary>
		public virtual ICollection<OrderProperty> OrderProperties { get; set; }



		/// <summary>Gets or sets the purchase order.</summary>
		public virtual PurchaseOrder PurchaseOrder {get;set;}

        /// <summary>Gets the discounts.</summary>
        public virtual ICollection<Discount> Discounts
        {
            get { return _discounts; }
            set
            {
                _discounts = value;
            }
        }

        public virtual Shipment Shipment { get; set; }

        #region Model functions

        /// <summary>Adds the given discount to the Discount collection and sets the reference to the discount to the given object.</summary>
        /// <param name="discount">The discount to be appended to the Discount collection.</param>
        public virtual void AddDiscount(Discount discount)
        {
            // The discount is also told about this line so the link exists from both sides.
            Discounts.Add(discount);
            discount.AddOrderLine(this);
        }

        /// <summary>Removes the given discount from the collection, but doesn't remove the reference from the discount object to the OrderLine object.</summary>
        /// <param name="discount">The discount to be removed from the collection.</param>
        public virtual void RemoveDiscount(Discount discount)
        {
            // One-sided: the discount keeps its reference to this line.
            Discounts.Remove(discount);
        }
        #endregion

        /// <summary>
        /// Copies only the product identity and quantity. Price, VAT, discounts, properties, order
        /// and shipment are left unset, and the clone gets a new Guid and Id 0.
        /// </summary>
        public virtual OrderLine Clone()
        {
            OrderLine newOrderLine = new OrderLine()
            {
                Sku = this.Sku,
                VariantSku = this.VariantSku,
                ProductName = this.ProductName,
                Quantity = this.Quantity
            };
            return newOrderLine;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
