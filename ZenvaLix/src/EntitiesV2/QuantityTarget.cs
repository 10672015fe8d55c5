/*
 * QuantityTarget is a persisted target that checks order quantities against MinQuantity. It
 * compares either a single order line or the sum over a purchase order's lines, and
 * TargetOrderLine chooses which check can succeed. The order-line overload succeeds only when
 * TargetOrderLine is true. The purchase-order and line-list overloads succeed only when it is
 * false. Identity, hashing and repository access follow the entity pattern: equality by Id with a
 * reference fallback when both Ids are 0, and static methods routed through GetRepo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix.Marketing.Targets;

namespace ZenvaLix.EntitiesV2
{
    public class QuantityTarget : Target, IEntity, IPurchaseOrderTarget, IOrderLineTarget, IOrderLinesTarget
    {
		/// <summary>
		/// Holds the hash computed from Id on the first call, so it stays fixed even if
		/// QuantityTargetId changes afterwards.
		/// </summary>
		int? _hashCode = null;

		public virtual int Id
		{
			get { return QuantityTargetId; }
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
			var refObject = obj as QuantityTarget;

			if (refObject == null)
				return false;

			bool refEqualsToZero = object.Equals(refObject.Id, 0);
			bool idEqualsToZero = object.Equals(Id, 0);

			// Two unsaved targets (Id 0) cannot be told apart by Id. this == obj compares against
			// an object, so reference equality decides.
			if (refEqualsToZero && idEqualsToZero)
				return (this == obj);

			return Id.Equals(refObject.Id);
		}

		public static bool operator ==(QuantityTarget x, QuantityTarget y)
		{
			if (ReferenceEquals(x, y))
				return true;

			// Casting to object makes these null checks compare references instead of recursing
			// into this operator.
			if ((object)x == null || (object)y == null)
				return false;

			return x.Equals(y);
		}

		public static bool operator !=(QuantityTarget x, QuantityTarget y)
		{
			return !(x == y);
		}
		internal static IRepository<QuantityTarget> _repo = null;

		/// <summary>
		/// Gets the repo.
		/// </summary>
		/// <returns></returns>
		internal static IRepository<QuantityTarget> GetRepo()
		{
			if (QuantityTarget._repo != null)
				return QuantityTarget._repo;

			// Reached only when _repo is null. The resolved repository is not stored, so each such
			// call authenticates and resolves again.
			LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<IRepository<QuantityTarget>>();
		}

		/// <summary>
		/// Gets the specified id.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		public static QuantityTarget Get(object id)
		{
			return QuantityTarget.GetRepo().Get(id);
		}

		/// <summary>
		/// Sets a unique or null from the expression.
		/// </summary>
		/// <param name="expression">The expression.</param>
		/// <returns></returns>
		public static QuantityTarget SingleOrDefault(Expression<Func<QuantityTarget, bool>> expression)
		{
			return QuantityTarget.GetRepo().SingleOrDefault(expression);
		}

		/// <summary>
		/// Sets the first or null from the expression.
		/// </summary>
		/// <param name="expression">The expression.</param>
		/// <returns></returns>
		public static QuantityTarget FirstOrDefault(Expression<Func<QuantityTarget, bool>> expression)
		{
			// The plain IRepository has no IncludeAll switch, so the first match is taken from
			// Select exactly as it returns it.
			return QuantityTarget.GetRepo().Select(expression).FirstOrDefault();
		}

		public static bool Exists(Expression<Func<QuantityTarget, bool>> expression)
		{
			// Any is applied to the IQueryable that All returns, so the predicate becomes part of
			// that query.
			return QuantityTarget.All().Any(expression);
		}

		/// <summary>
		/// Sets the repository from the expression.
		/// </summary>
		/// <param name="expression">The expression.</param>
		/// <returns></returns>
		public static IList<QuantityTarget> Find(Expression<Func<QuantityTarget, bool>> expression)
		{
			return QuantityTarget.GetRepo().Select(expression).ToList();
		}

		/// <summary>
		/// Sets all.
		/// </summary>
		/// <returns></returns>
		public static IQueryable<QuantityTarget> All()
		{
			return QuantityTarget.GetRepo().Select();
		}

		/// <summary>
		/// Saves this instance.
		/// </summary>
		public virtual void Save()
		{
			QuantityTarget.GetRepo().Save(this);
		}

		/// <summary>
		/// Deletes this instance.
		/// </summary>
		public virtual void Delete()
		{
			QuantityTarget.GetRepo().Delete(this);
		}

		/// <summary>
		/// Performs delete many.
		/// </summary>
		/// <param name="expression">The expression.</param>
		public static void Delete(Expression<Func<QuantityTarget, bool>> expression)
		{
			QuantityTarget.GetRepo().DeleteMany(expression);
		}
		public virtual int QuantityTargetId { get; protected set; }
		public virtual int MinQuantity { get; set; }
		public virtual bool TargetOrderLine { get; set; }
		public virtual Guid Guid { get; set; } = Guid.NewGuid();

        public virtual bool IsSatisfiedBy(OrderLine orderLine)
        {
            // The comparison is strictly greater than: with MinQuantity 5, a line quantity of 5
            // gives false and 6 gives true. It is always false when TargetOrderLine is false.
            return TargetOrderLine && orderLine.Quantity > MinQuantity;
        }

        public virtual bool IsSatisfiedBy(PurchaseOrder purchaseOrder)
        {
            // This succeeds only for order-level targets. It copies the order's lines into a list
            // and delegates to the summing overload.
            return !TargetOrderLine && IsSatisfiedBy(purchaseOrder.OrderLines.ToList());
        }

        public virtual bool IsSatisfiedBy(IList<OrderLine> orderLines)
        {
            // Quantities across all lines are summed. For example, lines of 2 and 4 with
            // MinQuantity 5 give 6 > 5, so true. An empty list sums to 0 and is satisfied only
            // when MinQuantity is negative.
            return !TargetOrderLine && orderLines.Sum(x => x.Quantity) > MinQuantity;
        }
    }
}
