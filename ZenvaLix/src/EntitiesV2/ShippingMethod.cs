/*
 * Static members load, query, save and delete shipping methods through a repository that GetRepo
 * resolves, and instance members define identity by Id. Unsaved instances (Id 0) compare equal
 * only by reference, and the hash code is fixed the first time it is requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix.Transactions.Shipping;

namespace ZenvaLix.EntitiesV2
{
	public partial class ShippingMethod : ISoftDeletableEntity, INamedEntity
	{
		/// <summary>
		/// When set, GetRepo returns this directly, skipping the license check and container
		/// resolution.
		/// </summary>
		internal static ISoftDeletableRepository<ShippingMethod> _repo;

		public virtual int Id => ShippingMethodId;
		private int? _hashCode;
		public override int GetHashCode()
		{
			// The hash is computed once and kept, so it does not change when ShippingMethodId is
			// assigned later.
			if (!_hashCode.HasValue)
			{
				_hashCode = Id.GetHashCode();
			}
			return _hashCode.Value;
		}

		public override bool Equals(object obj)
		{
			var toCompare = obj as ShippingMethod;
			if (toCompare == null)
				return false;

			// Two unsaved instances both have Id 0, so they count as equal only when they are the
			// same object.
			if (Object.Equals(toCompare.Id, 0) && Object.Equals(Id, 0))
				return ReferenceEquals(this, obj);

			return Id.Equals(toCompare.Id);
		}

		public static bool operator ==(ShippingMethod x, ShippingMethod y)
		{
			if (ReferenceEquals(x, y)) return true;
			// The casts to object keep these null checks from calling this operator again.
			if ((object)x == null || (object)y == null) return false;
			return x.Equals(y);
		}

		public static bool operator !=(ShippingMethod x, ShippingMethod y)
		{
			return !(x == y);
		}

        public virtual int ShippingMethodId { get; protected set; }
        public virtual string Name { get; set; }
        public virtual string ImageMediaId { get; set; }
        public virtual string ServiceName { get; set; }
        public virtual System.Guid Guid { get; set; } = System.Guid.NewGuid();
        public virtual bool Deleted { get; set; }

        internal static ISoftDeletableRepository<ShippingMethod> GetRepo()
		{
			if (_repo != null)
			{
				return _repo;
			}

			// With no _repo set, every call checks the license again and resolves a new repository
			// from the container.
			LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<ISoftDeletableRepository<ShippingMethod>>();
		}

		public static ShippingMethod Get(object id)
		{
			return GetRepo().Get(id);
		}

		public static ShippingMethod SingleOrDefault(Expression<Func<ShippingMethod, bool>> expression)
		{
			return GetRepo().SingleOrDefault(expression);
		}

		public static ShippingMethod FirstOrDefault(Expression<Func<ShippingMethod, bool>> expression)
		{
			var repo = GetRepo();
			// IncludeAll is set on the shared repository for this query only and cleared
			// afterwards, so later calls do not inherit it.
			repo.IncludeAll = true;
			var resultOrDefault = repo.Select(expression).FirstOrDefault();
			repo.IncludeAll = false; // reset the repository so next calls are correct
			return resultOrDefault;
		}

		public static bool Exists(Expression<Func<ShippingMethod, bool>> expression)
		{
			return All().Any(expression);
		}

		public static IList<ShippingMethod> Find(Expression<Func<ShippingMethod, bool>> expression)
		{
			return GetRepo().Select(expression).ToList();
		}

		public static IQueryable<ShippingMethod> All()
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

		public static void Delete(Expression<Func<ShippingMethod, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}


    }
}
