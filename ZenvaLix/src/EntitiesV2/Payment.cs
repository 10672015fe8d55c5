using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix.Transactions;
using IoC = ZenvaLix.Infrastructure.ObjectFactory;


namespace ZenvaLix.EntitiesV2
{
    /// <summary>Encapsulates a Payment.</summary>		
    public class Payment : IEntity
    {

        /// <summary>
        /// Cached on first use so the hash does not change when a new payment receives its
        /// PaymentId on save, keeping it findable in hash sets.
        /// </summary>
        private int? _hashCode;

        public virtual int Id
        {
            get
            {
                return PaymentId;
            }
        }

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
            Payment item = obj as Payment;
            if (item == null)
            {
                return false;
            }

            // Unsaved payments all share Id 0, so identity falls back to reference equality until
            // they are persisted.
            bool bothAreTransientWithSameId = object.Equals(item.Id, 0) && object.Equals(this.Id, 0);
            if (bothAreTransientWithSameId)
            {
                return object.ReferenceEquals(this, obj);
            }

            return this.Id.Equals(item.Id);
        }

        public static bool operator ==(Payment x, Payment y)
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

        public static bool operator !=(Payment x, Payment y)
        {
            return !(x == y);
        }


        /// <summary>Gets or sets the payment id.</summary>
        public virtual int PaymentId { get; protected set; }


        /// <summary>Required when doing credit card payments.</summary>
        public virtual string TransactionId { get; set; }

        /// <summary>Gets or sets the payment method name. Copied out in order to retain data through changes to PaymentMethod.</summary>
        public virtual string PaymentMethodName { get; set; }

        /// <summary>Gets or sets the created date of the payment.</summary>
        public virtual DateTime Created { get; set; }

        /// <summary>Gets or sets the fee of the payment. Copied out of payment method in order to retain data through changes to PaymentMethod .</summary>
        public virtual decimal Fee { get; set; }

        /// <summary>Gets or sets the fee percentage of the payment. Copied out of payment method in order to retain data through changes to PaymentMethod.</summary>
        public virtual decimal FeePercentage { get; set; }

        /// <summary>Gets or sets the amount.</summary>
        public virtual decimal Amount { get; set; }

        /// <summary>
        /// Nullable, so a payment can carry no fee total at all, as distinct from a total of zero.
        /// </summary>
        public virtual decimal? FeeTotal { get; set; }

        ///<summary>Gets or sets the reference for storing the id of the payment in the payment provider.</summary>
        ///<remarks>
        ///If a payment is created in the payment provider first, this reference can be use to store the created payment id.
        ///
        ///And then have that id update the payment once it has been created.
        ///
        ///This is especially useful if your payment provider has a problem setting a refernceId before creating the payment, 
        ///which is some times the case due to architectural differences
        ///
        ///It can also be used by custom code.
        ///</remarks>
        public virtual string ReferenceId { get; set; }

        /// <summary>Gets or sets the tax of the transaction</summary>
        public virtual decimal? Tax { get; set; }

        /// <summary>Gets or sets the tax rate</summary>
        public virtual decimal? TaxRate { get; set; }

        /// <summary>Gets or sets the gross amount</summary>
        public virtual decimal? GrossAmount { get; set; }

        internal static IRepository<Payment> _repo;

        /// <summary>
        /// A repository assigned to _repo bypasses both the licence check and the container;
        /// without it each call authenticates the licence and resolves a fresh repository.
        /// </summary>
        internal static IRepository<Payment> GetRepo()
        {
            if (_repo != null)
                return _repo;

            LicensingService.AuthenticateLicense();

            return IoC.Instance.Resolve<IRepository<Payment>>();
        }

        /// <summary>Generic method for getting any payment object.</summary>
        /// <returns>A payment object</returns>
        public static Payment Get(object id)
        {
            return GetRepo().Get(id);
        }

        /// <summary>Gets a payment object.</summary>
        /// <returns>A payment object</returns>
        public static Payment SingleOrDefault(System.Linq.Expressions.Expression<Func<Payment, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static Payment FirstOrDefault(System.Linq.Expressions.Expression<Func<Payment, bool>> expression)
        {
            // Takes the first match without the uniqueness check that SingleOrDefault applies.
            return GetRepo().Select(expression).FirstOrDefault();
        }

        public static bool Exists(System.Linq.Expressions.Expression<Func<Payment, bool>> expression)
        {
            return Payment.All().Any(expression);
        }

        /// <summary>Finds payment objects from a query object.</summary>
        public static IList<Payment> Find(System.Linq.Expressions.Expression<Func<Payment, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }


        /// <summary>Returns a list of all available payment objects.</summary>
        /// <returns>A list of payment objects.</returns>
        public static IQueryable<Payment> All()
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

        public static void Delete(System.Linq.Expressions.Expression<Func<Payment, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }


		/// <summary>Gets or sets the payment method.</summary>
		public virtual PaymentMethod PaymentMethod {get;set;}		

		/// <summary>Gets or sets the payment status.</summary>
		public virtual PaymentStatus PaymentStatus {get;set;}		

		/// <summary>Gets or sets the purchase order.</summary>
		public virtual PurchaseOrder PurchaseOrder {get;set;}

        /// <summary>Gets the payment properties.</summary>
        public virtual ICollection<PaymentProperty> PaymentProperties
        {
            get { return _paymentProperties; }
            set
            {
                _paymentProperties = value;
            }
        }

        /// <summary>Appends the given paymentProperty to the PaymentProperties and sets the internal reference to the Payment.</summary>
        /// <param name="paymentProperty">The object to be set to the PaymentProperty's reference.</param>
        public virtual void AddPaymentProperty(PaymentProperty paymentProperty)
        {
            // The back reference is set before adding so the property is linked to this payment
            // when the collection is persisted.
            paymentProperty.Payment = this;
            PaymentProperties.Add(paymentProperty);
        }

        /// <summary>Removes the given paymentProperty reference in the PaymentProperty collection, also removes the reference between the object.</summary>
        /// <param name="paymentProperty">The reference to be removed in the collection.</param>
        public virtual void RemovePaymentProperty(PaymentProperty paymentProperty)
        {
            // Only removes from the collection; the property's own Payment reference is left
            // pointing at this payment.
            PaymentProperties.Remove(paymentProperty);
        }

        public virtual string this[string key]
        {
            get
            {
                // Reading an unknown key is not side-effect free: it creates and attaches an empty
                // property, so a plain lookup adds a row on the next save. A key stored more than
                // once makes SingleOrDefault throw.
                PaymentProperty paymentProperty = PaymentProperties.SingleOrDefault(x => x.Key == key) ?? GetNewProperty(key);
                return paymentProperty.Value;
            }

            set
            {
                PaymentProperty paymentProperty = PaymentProperties.SingleOrDefault(x => x.Key == key) ?? GetNewProperty(key);
                paymentProperty.Value = value;
            }
        }

        private PaymentProperty GetNewProperty(string key)
        {
            PaymentProperty paymentProperty = new PaymentProperty();
            paymentProperty.Key = key;
            // New properties start as an empty string rather than null, so the getter never
            // returns null for a fresh key.
            paymentProperty.Value = "";

            AddPaymentProperty(paymentProperty);

            return paymentProperty;
        }

        private ICollection<PaymentProperty> _paymentProperties = new List<PaymentProperty>();

        public virtual Guid Guid { get; set; } = System.Guid.NewGuid();

    }
}
