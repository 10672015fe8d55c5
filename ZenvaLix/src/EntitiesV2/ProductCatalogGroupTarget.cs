using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Marketing;
using ZenvaLix.Marketing.Targets;

namespace ZenvaLix.EntitiesV2
{
	/// <summary>
	/// Target that matches by catalog group Name, either against the groups in a display context or
	/// the group on an order. Saved objects compare by Id, unsaved ones by reference.
	/// </summary>
	public class ProductCatalogGroupTarget : Target, IEntity, IDisplayTarget, ITarget, IPurchaseOrderTarget
	{
		/// <summary>
		/// Set on first hashing and never reset, even once the Id changes on save.
		/// </summary>
		private int? _hashCode;

		public virtual int Id => ProductCatalogGroupTargetId;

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
			ProductCatalogGroupTarget that = obj as ProductCatalogGroupTarget;

			if(that == null) return false;
			// Unsaved targets, each with Id 0, only equal themselves.
			if(Equals(that.Id, 0) && Equals(this.Id, 0)) return ReferenceEquals(this, obj);

			return Id.Equals(that.Id);
		}

		/// <summary>
		/// Returns true if x and y are equal
		/// </summary>
		/// <returns>
		/// true if objects are equals, false otherwise
		/// </returns>
		public static bool operator ==(ProductCatalogGroupTarget x, ProductCatalogGroupTarget y)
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
		public static bool operator !=(ProductCatalogGroupTarget x, ProductCatalogGroupTarget y)
		{
			return !(x == y);
		}

		public virtual int ProductCatalogGroupTargetId { get; protected set; }

		public virtual Guid Guid { get; set; } = Guid.NewGuid();

		public virtual string Name { get; set; }

		internal static IRepository<ProductCatalogGroupTarget> _repo;

		/// <summary>
		/// Setting _repo bypasses the license check and resolution; otherwise both run each call.
		/// </summary>
		internal static IRepository<ProductCatalogGroupTarget> GetRepo()
		{
			if (_repo != null)
				return _repo;

			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<IRepository<ProductCatalogGroupTarget>>();
		}

		public static ProductCatalogGroupTarget Get(object id)
		{
			return GetRepo().Get(id);
		}

		public static ProductCatalogGroupTarget SingleOrDefault(Expression<Func<ProductCatalogGroupTarget, bool>> expression)
		{
			return GetRepo().SingleOrDefault(expression);
		}

		public static ProductCatalogGroupTarget FirstOrDefault(Expression<Func<ProductCatalogGroupTarget, bool>> expression)
		{
			return GetRepo().Select(expression).FirstOrDefault();
		}

		public static bool Exists(Expression<Func<ProductCatalogGroupTarget, bool>> expression)
		{
			return All().Any(expression);
		}

		public static IList<ProductCatalogGroupTarget> Find(Expression<Func<ProductCatalogGroupTarget, bool>> expression)
		{
			return GetRepo().Select(expression).ToList();
		}

		public static IQueryable<ProductCatalogGroupTarget> All()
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

		public static void Delete(Expression<Func<ProductCatalogGroupTarget, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}

		public virtual bool IsSatisfiedBy(TargetingContext targetingContext)
		{
			// Name comparison is exact and case-sensitive; any one matching group in the context
			// is enough.
			return
				targetingContext.ProductCatalogGroups.Any(
					x => x.Name == Name);
		}

		public virtual bool IsSatisfiedBy(PurchaseOrder purchaseOrder)
		{
			// An order with no catalog group never matches, even when Name is null.
			return purchaseOrder.ProductCatalogGroup != null
			       && purchaseOrder.ProductCatalogGroup.Name == Name;
		}
	}
}
