/*
 * Records a discount applied to a purchase order: campaign and campaign item names, a description,
 * the amount taken off the total, the order lines it covers and creation and modification audit
 * fields. The static helpers read and write through the repository returned by GetRepo, which
 * resolves one on each call unless _repo is set. Equality and hashing follow the database key
 * DiscountId.
 */
namespace ZenvaLix.EntitiesV2
{
    using System;
    using ZenvaLix.Infrastructure;
	using ZenvaLix.EntitiesV2;
    using System.Collections.Generic;
    using System.Linq;
	using System.Linq.Expressions;

    
    public class Discount : IAuditCreatedEntity, IEntity, IAuditModifiedEntity
    {
        Int32? _hashCode;
        #region Extended Properties
        /// <summary>
        /// Starts as an empty list so AddOrderLine works on a new discount; the OrderLines setter
        /// swaps in another collection wholesale.
        /// </summary>
        private System.Collections.Generic.ICollection<OrderLine> _orderLines = new List<OrderLine>();

		public virtual PurchaseOrder PurchaseOrder { get; set; }

		public virtual System.Collections.Generic.ICollection<OrderLine> OrderLines 
		{
			get {
				return this._orderLines;
			}

			set {
                this._orderLines = value;
			}
		}

		/// <summary>
		/// Appends to whatever collection OrderLines currently holds and sets no reference from the
		/// line back to this discount.
		/// </summary>
		public virtual void AddOrderLine(OrderLine orderLine)
		{
			this._orderLines.Add(orderLine);
		}

        #endregion

        #region Primitive Properties
        
        public virtual Int32 DiscountId { get; protected set; }
        
        public virtual Int32 Id
        {
            get { return DiscountId; }
        }

        public virtual Guid Guid
        {
            get;
            set;
        } = Guid.NewGuid();

        public virtual String CampaignName { get; set; }
        
        public virtual String CampaignItemName { get; set; }
        
        public virtual String Description { get; set; }
        
        /// <summary>
        /// Amount subtracted from the order total; nothing here constrains its sign or scale.
        /// </summary>
        public virtual decimal AmountOffTotal { get; set; }
        
        /// <summary>
        /// Audit values for the audit interfaces; nothing in this class assigns them.
        /// </summary>
        public virtual DateTime CreatedOn { get; set; }
        
        public virtual DateTime ModifiedOn { get; set; }
        
        public virtual String CreatedBy { get; set; }
        
        public virtual String ModifiedBy { get; set; }

        /// <summary>
        /// The hash is fixed the first time it is asked for, even if DiscountId is assigned later.
        /// </summary>
        public override int GetHashCode()
        {
            if (!_hashCode.HasValue) {
			    _hashCode = Id.GetHashCode();
		    }
		    return _hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            Discount other = obj as Discount;

            if (other == null)
                return false;
            
            // With both keys at 0, obj is typed object, so == compares references and unsaved
            // discounts equal only themselves.
            if (object.Equals(other.Id, 0) && object.Equals(this.Id, 0))
                return (this == obj);

            return this.Id.Equals(other.Id);
        }

		public static bool operator == (Discount x, Discount y) {
			if (object.ReferenceEquals(x, y))
				return true;

			if ((object)x == null || (object)y == null)
				return false;

            return x.Equals(y);
        }

		public static bool operator != (Discount x, Discount y){
            return (!(x == y));
        }




        #endregion

        internal static IRepository<Discount> _repo;
        /// <summary>
        /// A set _repo wins; without it every call authenticates the license and resolves a
        /// repository from ObjectFactory.
        /// </summary>
        internal static IRepository<Discount> GetRepo()
        {
            if(_repo != null)
                return _repo;

			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<IRepository<Discount>>();
        }

        public static Discount Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static Discount SingleOrDefault(Expression<Func<Discount, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static Discount FirstOrDefault(Expression<Func<Discount, bool>> expression)
        {
			return GetRepo().Select(expression).FirstOrDefault();
        }

		public static bool Exists(Expression<Func<Discount, bool>> expression)
		{
			return All().Any(expression);
		}

        public static IList<Discount> Find(Expression<Func<Discount, bool>> expression)
        {
            // ToList materialises the filtered query, so the result no longer tracks later changes
            // to storage.
            return GetRepo().Select(expression).ToList();
        }

		public static IQueryable<Discount> All()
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

        public static void Delete(Expression<Func<Discount, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }
    }
}
