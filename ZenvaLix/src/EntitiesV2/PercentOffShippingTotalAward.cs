using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix.Extensions;


namespace ZenvaLix.EntitiesV2
{
	public class PercentOffShippingTotalAward:Award,IEntity 
		{
			/// <summary>
			/// Cached on first call; an instance hashed before it is saved keeps the hash of Id 0.
			/// </summary>
			private int? _hashCode;
		internal static IRepository<PercentOffShippingTotalAward> _repo;

		/// <summary>
		/// Don't use the Id field! You should use the specific id. The Id field is only for internal usage.
		/// </summary>
		public virtual int Id
		{
			get { return PercentOffShippingTotalAwardId; }
		}

		/// <summary>
		/// Override Equals and GetHashCode to provide transient instance checking for NHibernate.
		/// </summary>
		public override int GetHashCode()
		{
			if (!_hashCode.HasValue)
				_hashCode = Id.GetHashCode();

			return _hashCode.Value;
		}

		/// <summary>
		/// Override this method to provide transient instance equality checking for NHibernate.
		/// </summary>
		public override bool Equals(object obj)
		{
			PercentOffShippingTotalAward other = obj as PercentOffShippingTotalAward;

			if (other == null)
				return false;

			// Either instance with Id 0 is unsaved; only two unsaved instances fall back to
			// reference equality.
			var thisIsTransient = Object.Equals(other.Id, 0);
			var otherIsTransient = Object.Equals(Id, 0);

            if (thisIsTransient && otherIsTransient)
                return ReferenceEquals(this, obj);

            return Id.Equals(other.Id);
		}

		public static bool operator ==(PercentOffShippingTotalAward x, PercentOffShippingTotalAward y)
		{
		    if (ReferenceEquals(x, y)) {return true;}

		    if ((object) x == null || (object) y == null)
		    {
		        return false;
		    }

		    return x.Equals(y);
		}

		public static bool operator !=(PercentOffShippingTotalAward x, PercentOffShippingTotalAward y)
		{
			return !(x == y);
		}

public virtual int PercentOffShippingTotalAwardId { get;  protected set; } 
public virtual decimal PercentOff { get; set; } 
		/// <summary>
		/// Helper method to load the repository with the correct type.
		/// Internal so it is not serialized with the asbx service.
		/// </summary>
		internal static IRepository<PercentOffShippingTotalAward> GetRepo()
		{
			if(_repo != null)
				return _repo;

			// The licence is checked on every call unless _repo has been set.
			LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<IRepository<PercentOffShippingTotalAward>>();
		}

		/// <summary>
		/// Returns the element with the specified primarykey, or null if no element can be found.
		/// 
		/// <remarks>Get does not work when the PrimaryKey of the entity is an identity (auto incrementing),
		/// because how GetById is implemented with NHibernate. Please use 'SingleOrDefault' instead.
		/// More info here: http://sourceforge.net/p/nhibernate/mailman/message/2066600/</remarks>
		/// <example>
		/// Don't use this: PercentOffShippingTotalAward.Get(1);
		/// Do use this: PercentOffShippingTotalAward.SingleOrDefault(x => x.PercentOffShippingTotalAwardId == 1);
		/// </example>
		/// </summary>
		public static PercentOffShippingTotalAward Get(object id)
		{
		    return GetRepo().Get(id);
		}

		/// <summary>
		/// Perform an query filtering afterwards... e.g. PercentOffShippingTotalAward.SingleOrDefault(o=> o.EmailAddress == "me@example.com");
		/// </summary>
		/// <param name="expression">The query. E.g. x => x.EmailAddress = 'me@example.com'</param>
		public static PercentOffShippingTotalAward SingleOrDefault(Expression<Func<PercentOffShippingTotalAward, bool>> expression)
		{
		    return GetRepo().SingleOrDefault(expression);
		}

        /// <summary>
        /// Perform an query filtering afterwards on all ... e.g. PercentOffShippingTotalAward.FirstOrDefault(o=> o.EmailAddress == "me@example.com");
        /// </summary>
        /// <param name="expression">The query. E.g. x => x.EmailAddress = 'me@example.com'</param>
        public static PercentOffShippingTotalAward FirstOrDefault(Expression<Func<PercentOffShippingTotalAward, bool>> expression)
		{
			return GetRepo().Select(expression).FirstOrDefault();
		}

		/// <summary>
		/// Will return true if any entries matching the query in the .Find(query)
		/// </summary>
		public static bool Exists(Expression<Func<PercentOffShippingTotalAward, bool>> expression)
		{
			return All().Any(expression);
		}

		/// <summary>
		/// Query for results... e.g. PercentOffShippingTotalAward.Find(o=> o.EmailAddress == "me@example.com");
		/// </summary>
		/// <param name="expression">The query. E.g. x => x.EmailAddress = 'me@example.com'</param>
		public static IList<PercentOffShippingTotalAward> Find(Expression<Func<PercentOffShippingTotalAward, bool>> expression)
		{
			return GetRepo().Select(expression).ToList();
		}

		/// <summary>
		/// Return the underlying IQueryable. Use this for linq queries  e.g PercentOffShippingTotalAward.All().Where(percentOffShippingTotalAward => percentOffShippingTotalAward.SomeValue = "Value").Select(percentOffShippingTotalAward => percentOffShippingTotalAward.Id);
		/// </summary>
		public static IQueryable<PercentOffShippingTotalAward> All()
		{
			return GetRepo().Select();
		}

		/// <summary>
		/// Persist the instance
		/// </summary>
		public virtual void Save()
		{
			GetRepo().Save(this as PercentOffShippingTotalAward);
		}

		/// <summary>
		/// Delete the instance
		/// </summary>
		public virtual void Delete()
		{
			GetRepo().Delete(this as PercentOffShippingTotalAward);
		}

		/// <summary>
		/// Delete all PercentOffShippingTotalAward instances with the specified expression
		/// </summary>
		public static void Delete(Expression<Func<PercentOffShippingTotalAward, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}

		public override void Apply(PurchaseOrder order, IList<OrderLine> orderLines)
        {
            // No discount is created when there are no shipments or their prices add up to zero or
            // less.
            if (order.Shipments.Count == 0 || order.Shipments.Sum(x => x.ShipmentPrice) <= 0)
                return;

            // Dividing by 100 first turns PercentOff into a fraction; shipments of 40 and 10 with
            // PercentOff 20 give 50 / 100 * 20 = 10.
            var amount = order.Shipments.Sum(x => x.ShipmentPrice) / 100 * PercentOff;
		    var appliedDiscount = CreateDiscount(order,orderLines);
			appliedDiscount.AmountOffTotal = amount;
			// One discount covers all shipments: it is added to the order once and then linked to
			// each shipment.
			order.AddDiscount(appliedDiscount);
           
		    order.Shipments.ForEach(x => x.AddDiscount(appliedDiscount));
		}
public virtual System.Guid Guid { get; set; } = System.Guid.NewGuid();
	}
}
