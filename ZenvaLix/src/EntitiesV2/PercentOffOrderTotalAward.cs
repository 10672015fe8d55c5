using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix.Extensions;


namespace ZenvaLix.EntitiesV2
{
	public class PercentOffOrderTotalAward:Award,IEntity 
		{
			/// <summary>
			/// Cached on first call; an instance hashed before it is saved keeps the hash of Id 0.
			/// </summary>
			private int? _hashCode;
		internal static IRepository<PercentOffOrderTotalAward> _repo;

		/// <summary>
		/// Don't use the Id field! You should use the specific id. The Id field is only for internal usage.
		/// </summary>
		public virtual int Id
		{
			get { return PercentOffOrderTotalAwardId; }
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
			PercentOffOrderTotalAward other = obj as PercentOffOrderTotalAward;

			if (other == null)
				return false;

			// Only two unsaved instances, both with Id 0, fall back to reference equality.
			var thisIsTransient = Object.Equals(other.Id, 0);
			var otherIsTransient = Object.Equals(Id, 0);

            if (thisIsTransient && otherIsTransient)
                return ReferenceEquals(this, obj);

            return Id.Equals(other.Id);
		}

		public static bool operator ==(PercentOffOrderTotalAward x, PercentOffOrderTotalAward y)
		{
		    if (ReferenceEquals(x, y)) {return true;}

		    if ((object) x == null || (object) y == null)
		    {
		        return false;
		    }

		    return x.Equals(y);
		}

		public static bool operator !=(PercentOffOrderTotalAward x, PercentOffOrderTotalAward y)
		{
			return !(x == y);
		}

public virtual int PercentOffOrderTotalAwardId { get;  protected set; } 
public virtual decimal PercentOff { get; set; } 
		/// <summary>
		/// Helper method to load the repository with the correct type.
		/// Internal so it is not serialized with the asbx service.
		/// </summary>
		internal static IRepository<PercentOffOrderTotalAward> GetRepo()
		{
			if(_repo != null)
				return _repo;

			// The licence is checked on every call unless _repo has been set.
			LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<IRepository<PercentOffOrderTotalAward>>();
		}

		/// <summary>
		/// Returns the element with the specified primarykey, or null if no element can be found.
		/// 
		/// <remarks>Get does not work when the PrimaryKey of the entity is an identity (auto incrementing),
		/// because how GetById is implemented with NHibernate. Please use 'SingleOrDefault' instead.
		/// More info here: http://sourceforge.net/p/nhibernate/mailman/message/2066600/</remarks>
		/// <example>
		/// Don't use this: PercentOffOrderTotalAward.Get(1);
		/// Do use this: PercentOffOrderTotalAward.SingleOrDefault(x => x.PercentOffOrderTotalAwardId == 1);
		/// </example>
		/// </summary>
		public static PercentOffOrderTotalAward Get(object id)
		{
		    return GetRepo().Get(id);
		}

		/// <summary>
		/// Perform an query filtering afterwards... e.g. PercentOffOrderTotalAward.SingleOrDefault(o=> o.EmailAddress == "me@example.com");
		/// </summary>
		/// <param name="expression">The query. E.g. x => x.EmailAddress = 'me@example.com'</param>
		public static PercentOffOrderTotalAward SingleOrDefault(Expression<Func<PercentOffOrderTotalAward, bool>> expression)
		{
		    return GetRepo().SingleOrDefault(expression);
		}

        /// <summary>
        /// Perform an query filtering afterwards on all ... e.g. PercentOffOrderTotalAward.FirstOrDefault(o=> o.EmailAddress == "me@example.com");
        /// </summary>
        /// <param name="expression">The query. E.g. x => x.EmailAddress = 'me@example.com'</param>
        public static PercentOffOrderTotalAward FirstOrDefault(Expression<Func<PercentOffOrderTotalAward, bool>> expression)
		{
			return GetRepo().Select(expression).FirstOrDefault();
		}

		/// <summary>
		/// Will return true if any entries matching the query in the .Find(query)
		/// </summary>
		public static bool Exists(Expression<Func<PercentOffOrderTotalAward, bool>> expression)
		{
			return All().Any(expression);
		}

		/// <summary>
		/// Query for results... e.g. PercentOffOrderTotalAward.Find(o=> o.EmailAddress == "me@example.com");
		/// </summary>
		/// <param name="expression">The query. E.g. x => x.EmailAddress = 'me@example.com'</param>
		public static IList<PercentOffOrderTotalAward> Find(Expression<Func<PercentOffOrderTotalAward, bool>> expression)
		{
			return GetRepo().Select(expression).ToList();
		}

		/// <summary>
		/// Return the underlying IQueryable. Use this for linq queries  e.g PercentOffOrderTotalAward.All().Where(percentOffOrderTotalAward => percentOffOrderTotalAward.SomeValue = "Value").Select(percentOffOrderTotalAward => percentOffOrderTotalAward.Id);
		/// </summary>
		public static IQueryable<PercentOffOrderTotalAward> All()
		{
			return GetRepo().Select();
		}

		/// <summary>
		/// Persist the instance
		/// </summary>
		public virtual void Save()
		{
			GetRepo().Save(this as PercentOffOrderTotalAward);
		}

		/// <summary>
		/// Delete the instance
		/// </summary>
		public virtual void Delete()
		{
			GetRepo().Delete(this as PercentOffOrderTotalAward);
		}

		/// <summary>
		/// Delete all PercentOffOrderTotalAward instances with the specified expression
		/// </summary>
		public static void Delete(Expression<Func<PercentOffOrderTotalAward, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}

		/// <summary>
		/// <para>Method to apply the discount</para>
		/// </summary>
		public override void Apply(PurchaseOrder order, IList<OrderLine> orderLines)
		{
            var appliedDiscount = CreateDiscount(order,orderLines);
			// Sums over all order.OrderLines, not the orderLines argument; a line with Quantity 2
			// and Price 50 at PercentOff 10 adds 2 * 50 / 100 * 10 = 10.
			appliedDiscount.AmountOffTotal = order.OrderLines.Sum(x => x.Quantity * x.Price / 100 * PercentOff);
			
			// Lines are linked to the discount only under differentiated tax; otherwise the
			// discount is kept on the order alone.
			if (order.UsesDifferentiatedTax())
			    order.OrderLines.ForEach(x => x.AddDiscount(appliedDiscount));

			order.AddDiscount(appliedDiscount);
		}
public virtual System.Guid Guid { get; set; } = System.Guid.NewGuid();
	}
}
