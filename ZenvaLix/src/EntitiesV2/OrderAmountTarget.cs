using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Marketing.Targets;

namespace ZenvaLix.EntitiesV2
{
	/// <summary>
	/// Marketing target met when an order's positive line totals reach MinAmount. Equality follows
	/// the Id rule used by the other entities: saved ones by Id, unsaved ones by reference.
	/// </summary>
	public class OrderAmountTarget  : Target, IEntity, IPurchaseOrderTarget, ITarget
	{
		/// <summary>
		/// Cached on first use; an object hashed before saving keeps its Id-0 hash.
		/// </summary>
		private int? _hashCode;

		public virtual int Id => OrderAmountTargetId;

		/// <summary>
		/// Generates a hash code representing the given object. Checks whether a number for the
		/// object hash has been calculated already, and then reuses it if available, otherwise
		/// calculates it.
		/// </summary>
		/// <returns>
		/// A hash code for the object.
		/// </returns>
		public override int GetHashCode()
		{
			if (!_hashCode.HasValue)
			{
				_hashCode = Id.GetHashCode();
			}

			return _hashCode.Value;
		}

		/// <summary>
		/// Verifies whether the current object and a given object are equal.
		/// </summary>
		/// <param name="obj">The reference object</param>
		/// <returns>
		/// True if the objects are equal, false otherwise
		/// </returns>
		public override bool Equals(object obj)
		{
			OrderAmountTarget that = obj as OrderAmountTarget;

			if(that == null) return false;
			// Two unsaved targets, both with Id 0, are equal only when they are the same instance.
			if(Equals(that.Id, 0) && Equals(this.Id, 0)) return ReferenceEquals(this, obj);

			return Id.Equals(that.Id);
		}

		/// <summary>
		/// Returns true if x and y are equal
		/// </summary>
		/// <returns>
		/// true if objects are equals, false otherwise
		/// </returns>
		public static bool operator ==(OrderAmountTarget x, OrderAmountTarget y)
		{
			// handle if they're both null or the same reference
			if(ReferenceEquals(x, y)) return true;

			// handle the fact that one might be null
			if(((object)x == null) || ((object)y == null)) return false;

			return x.Equals(y);
		}

		/// <summary>
		/// Returns true if x and y are not equal
		/// </summary>
		/// <returns>
		/// true if objects are not equals, false otherwise
		/// </returns>
		public static bool operator !=(OrderAmountTarget x, OrderAmountTarget y)
		{
			return !(x == y);
		}

		public virtual int OrderAmountTargetId { get; protected set; }

		public virtual Guid Guid { get; set; } = Guid.NewGuid();

		public virtual decimal MinAmount { get; set; }

		internal static IRepository<OrderAmountTarget> _repo;

		/// <summary>
		/// The license check and resolve run each call unless _repo is set beforehand.
		/// </summary>
		internal static IRepository<OrderAmountTarget> GetRepo()
		{
			if (_repo != null)
				return _repo;

			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<IRepository<OrderAmountTarget>>();
		}

		public static OrderAmountTarget Get(object id)
		{
			return GetRepo().Get(id);
		}

		public static OrderAmountTarget SingleOrDefault(Expression<Func<OrderAmountTarget, bool>> expression)
		{
			return GetRepo().SingleOrDefault(expression);
		}

		public static OrderAmountTarget FirstOrDefault(Expression<Func<OrderAmountTarget, bool>> expression)
		{
			return GetRepo().Select(expression).FirstOrDefault();
		}

		public static bool Exists(Expression<Func<OrderAmountTarget, bool>> expression)
		{
			return All().Any(expression);
		}

		public static IList<OrderAmountTarget> Find(Expression<Func<OrderAmountTarget, bool>> expression)
		{
			return GetRepo().Select(expression).ToList();
		}

		public static IQueryable<OrderAmountTarget> All()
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

		public static void Delete(Expression<Func<OrderAmountTarget, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}

		public virtual bool IsSatisfiedBy(PurchaseOrder purchaseOrder)
		{
			// Lines with zero or negative totals are left out, so discounts don't lower the sum.
			// Lines of 60, 50 and -20 give 110, which meets a MinAmount of 100; an order with no
			// lines sums to 0.
			return purchaseOrder
				.OrderLines
				.Where(x => x.Total > 0)
				.Sum(x => x.Total) >= MinAmount;
		}

	}
}
