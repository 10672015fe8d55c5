using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.EntitiesV2
{
	/// <summary>
	/// One entry in an order's status history: the new status, the order, a message, and who made
	/// the change and when. Equality is by Id when saved, by reference when not.
	/// </summary>
	public class OrderStatusAudit : IAuditCreatedEntity, IEntity
	{
		/// <summary>
		/// Cached from the Id at first hashing; an entry hashed before saving keeps its Id-0 hash.
		/// </summary>
		private int? _hashCode;

		public virtual int Id => OrderStatusAuditId;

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
			OrderStatusAudit that = obj as OrderStatusAudit;

			if(that == null) return false;
			// Both Ids 0 means both unsaved, so only the same instance counts as equal.
			if(Equals(that.Id, 0) && Equals(this.Id, 0)) return ReferenceEquals(this, obj);

			return Id.Equals(that.Id);
		}

		/// <summary>
		/// Returns true if x and y are equal
		/// </summary>
		/// <returns>
		/// true if objects are equals, false otherwise
		/// </returns>
		public static bool operator ==(OrderStatusAudit x, OrderStatusAudit y)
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
		public static bool operator !=(OrderStatusAudit x, OrderStatusAudit y)
		{
			return !(x == y);
		}

		public virtual int OrderStatusAuditId { get; protected set; }

		public virtual Guid Guid { get; set; } = Guid.NewGuid();

		public virtual DateTime CreatedOn { get; set; }

		public virtual string CreatedBy { get; set; }

		public virtual string Message { get; set; }

		internal static IRepository<OrderStatusAudit> _repo;

		/// <summary>
		/// Unless _repo is preset, every call checks the license and resolves a fresh repository.
		/// </summary>
		internal static IRepository<OrderStatusAudit> GetRepo()
		{
			if (_repo != null)
				return _repo;

			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<IRepository<OrderStatusAudit>>();
		}

		public static OrderStatusAudit Get(object id)
		{
			return GetRepo().Get(id);
		}

		public static OrderStatusAudit SingleOrDefault(Expression<Func<OrderStatusAudit, bool>> expression)
		{
			return GetRepo().SingleOrDefault(expression);
		}

		public static OrderStatusAudit FirstOrDefault(Expression<Func<OrderStatusAudit, bool>> expression)
		{
			return GetRepo().Select(expression).FirstOrDefault();
		}

		public static bool Exists(Expression<Func<OrderStatusAudit, bool>> expression)
		{
			// The expression runs through All(), so the repository must be able to translate it.
			return All().Any(expression);
		}

		public static IList<OrderStatusAudit> Find(Expression<Func<OrderStatusAudit, bool>> expression)
		{
			return GetRepo().Select(expression).ToList();
		}

		public static IQueryable<OrderStatusAudit> All()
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

		public static void Delete(Expression<Func<OrderStatusAudit, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}

		public virtual OrderStatus NewOrderStatus { get; set; }

		public virtual PurchaseOrder PurchaseOrder { get; set; }
	}
}
