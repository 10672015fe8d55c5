using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix.Extensions;


namespace ZenvaLix.EntitiesV2
{
	public class PercentOffOrderLinesAward:Award,IEntity 
		{
			/// <summary>
			/// Cached on first call; an instance hashed before it is saved keeps the hash of Id 0.
			/// </summary>
			private int? _hashCode;
		internal static IRepository<PercentOffOrderLinesAward> _repo;

		/// <summary>
		/// Don't use the Id field! You should use the specific id. The Id field is only for internal usage.
		/// </summary>
		public virtual int Id
		{
			get { return PercentOffOrderLinesAwardId; }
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
			PercentOffOrderLinesAward other = obj as PercentOffOrderLinesAward;

			if (other == null)
				return false;

			// Only two unsaved instances, both with Id 0, fall back to reference equality.
			var thisIsTransient = Object.Equals(other.Id, 0);
			var otherIsTransient = Object.Equals(Id, 0);

            if (thisIsTransient && otherIsTransient)
                return ReferenceEquals(this, obj);

            return Id.Equals(other.Id);
		}

		public static bool operator ==(PercentOffOrderLinesAward x, PercentOffOrderLinesAward y)
		{
		    if (ReferenceEquals(x, y)) {return true;}

		    if ((object) x == null || (object) y == null)
		    {
		        return false;
		    }

		    return x.Equals(y);
		}

		public static bool operator !=(PercentOffOrderLinesAward x, PercentOffOrderLinesAward y)
		{
			return !(x == y);
		}

public virtual int PercentOffOrderLinesAwardId { get;  protected set; } 
public virtual decimal PercentOff { get; set; } 
		/// <summary>
		/// Helper method to load the repository with the correct type.
		/// Internal so it is not serialized with the asbx service.
		/// </summary>
		internal static IRepository<PercentOffOrderLinesAward> GetRepo()
		{
			if(_repo != null)
				return _repo;

			// The licence is checked on every call unless _repo has been set.
			LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<IRepository<PercentOffOrderLinesAward>>();
		}

		/// <summary>
		/// Returns the element with the specified primarykey, or null if no element can be found.
		/// 
		/// <remarks>Get does not work when the PrimaryKey of the entity is an identity (auto incrementing),
		/// because how GetById is implemented with NHibernate. Please use 'SingleOrDefault' instead.
		/// More info here: http://sourceforge.net/p/nhibernate/mailman/message/2066600/</remarks>
		/// <example>
		/// Don't use this: PercentOffOrderLinesAward.Get(1);
		/// Do use this: PercentOffOrderLinesAward.SingleOrDefault(x => x.PercentOffOrderLinesAwardId == 1);
		/// </example>
		/// </summary>
		public static PercentOffOrderLinesAward Get(object id)
		{
		    return GetRepo().Get(id);
		}

		/// <summary>
		/// Perform an query filtering afterwards... e.g. PercentOffOrderLinesAward.SingleOrDefault(o=> o.EmailAddress == "me@example.com");
		/// </summary>
		/// <param name="expression">The query. E.g. x => x.EmailAddress = 'me@example.com'</param>
		public static PercentOffOrderLinesAward SingleOrDefault(Expression<Func<PercentOffOrderLinesAward, bool>> expression)
		{
		    return GetRepo().SingleOrDefault(expression);
		}

        /// <summary>
        /// Perform an query filtering afterwards on all ... e.g. PercentOffOrderLinesAward.FirstOrDefault(o=> o.EmailAddress == "me@example.com");
        /// </summary>
        /// <param name="expression">The query. E.g. x => x.EmailAddress = 'me@example.com'</param>
        public static PercentOffOrderLinesAward FirstOrDefault(Expression<Func<PercentOffOrderLinesAward, bool>> expression)
		{
			return GetRepo().Select(expression).FirstOrDefault();
		}

		/// <summary>
		/// Will return true if any entries matching the query in the .Find(query)
		/// </summary>
		public static bool Exists(Expression<Func<PercentOffOrderLinesAward, bool>> expression)
		{
			return All().Any(expression);
		}

		/// <summary>
		/// Query for results... e.g. PercentOffOrderLinesAward.Find(o=> o.EmailAddress == "me@example.com");
		/// </summary>
		/// <param name="expression">The query. E.g. x => x.EmailAddress = 'me@example.com'</param>
		public static IList<PercentOffOrderLinesAward> Find(Expression<Func<PercentOffOrderLinesAward, bool>> expression)
		{
			return GetRepo().Select(expression).ToList();
		}

		/// <summary>
		/// Return the underlying IQueryable. Use this for linq queries  e.g PercentOffOrderLinesAward.All().Where(percentOffOrderLinesAward => percentOffOrderLinesAward.SomeValue = "Value").Select(percentOffOrderLinesAward => percentOffOrderLinesAward.Id);
		/// </summary>
		public static IQueryable<PercentOffOrderLinesAward> All()
		{
			return GetRepo().Select();
		}

		/// <summary>
		/// Persist the instance
		/// </summary>
		public virtual void Save()
		{
			GetRepo().Save(this as PercentOffOrderLinesAward);
		}

		/// <summary>
		/// Delete the instance
		/// </summary>
		public virtual void Delete()
		{
			GetRepo().Delete(this as PercentOffOrderLinesAward);
		}

		/// <summary>
		/// Delete all PercentOffOrderLinesAward instances with the specified expression
		/// </summary>
		public static void Delete(Expression<Func<PercentOffOrderLinesAward, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}

		public override void Apply(PurchaseOrder order, IList<OrderLine> orderLines)
		{
			// Each line gets its own discount, so the order holds one discount per line; an empty
			// list adds none.
			foreach (var orderLine in orderLines)
			{
				var appliedDiscount = CreateDiscount(order,orderLines);
				// Quantity 3 and Price 20 at PercentOff 25 give 3 * 20 / 100 * 25 = 15 off that
				// line.
				appliedDiscount.AmountOffTotal = orderLine.Quantity*orderLine.Price / 100 * PercentOff;
				
				order.AddDiscount(appliedDiscount);

				// The link is made on both sides so the discount and the line each know of the
				// other.
				appliedDiscount.AddOrderLine(orderLine);
				orderLine.AddDiscount(appliedDiscount);
			}
		}
public virtual System.Guid Guid { get; set; } = System.Guid.NewGuid();
	}
}
