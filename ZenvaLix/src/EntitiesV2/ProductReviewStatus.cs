using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;

namespace ZenvaLix.EntitiesV2
{
	/// <summary>
	/// Entity for a product review status. It can be soft-deleted, and its identity is
	/// ProductReviewStatusId.
	/// </summary>
	public class ProductReviewStatus : ISoftDeletableEntity
	{
		/// <summary>
		/// Caches the first hash computed. An instance that hashed as unsaved keeps hash 0 after it
		/// gets an id, which keeps it stable in hash sets.
		/// </summary>
		int? _hashCode = null;

		public virtual int Id
		{
			get { return ProductReviewStatusId; }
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
			var refObject = obj as ProductReviewStatus;

			if (refObject == null)
				return false;

			// Two unsaved instances (id 0) are equal only when they are the same reference.
			bool refEqualsToZero = object.Equals(refObject.Id, 0);
			bool idEqualsToZero = object.Equals(Id, 0);

			if (refEqualsToZero && idEqualsToZero)
				return (this == obj);

			return Id.Equals(refObject.Id);
		}

		public static bool operator ==(ProductReviewStatus x, ProductReviewStatus y)
		{
			if (ReferenceEquals(x, y))
				return true;

			if ((object)x == null || (object)y == null)
				return false;

			return x.Equals(y);
		}

		public static bool operator !=(ProductReviewStatus x, ProductReviewStatus y)
		{
			return !(x == y);
		}
		/// <summary>
		/// A preset repository is returned directly and bypasses the licence check.
		/// </summary>
		internal static ISoftDeletableRepository<ProductReviewStatus> _repo = null;

		/// <summary>
		/// Gets the repo.
		/// </summary>
		/// <returns></returns>
		internal static ISoftDeletableRepository<ProductReviewStatus> GetRepo()
		{
			if (ProductReviewStatus._repo != null)
				return ProductReviewStatus._repo;

			// The licence check runs on each call while no repository is preset.
			LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<ISoftDeletableRepository<ProductReviewStatus>>();
		}

		/// <summary>
		/// Gets the specified id.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		public static ProductReviewStatus Get(object id)
		{
			return ProductReviewStatus.GetRepo().Get(id);
		}

		/// <summary>
		/// Sets a unique or null from the expression.
		/// </summary>
		/// <param name="expression">The expression.</param>
		/// <returns></returns>
		public static ProductReviewStatus SingleOrDefault(Expression<Func<ProductReviewStatus, bool>> expression)
		{
			return ProductReviewStatus.GetRepo().SingleOrDefault(expression);
		}

		/// <summary>
		/// Sets the first or null from the expression.
		/// </summary>
		/// <param name="expression">The expression.</param>
		/// <returns></returns>
		public static ProductReviewStatus FirstOrDefault(Expression<Func<ProductReviewStatus, bool>> expression)
		{
			var repository = ProductReviewStatus.GetRepo();
			// Turns IncludeAll on only for this lookup so soft-deleted statuses can be found. It
			// is reset afterwards, but not if the query throws.
			repository.IncludeAll = true;
		    var returnValue = repository.Select(expression).FirstOrDefault();
			repository.IncludeAll = false;
			return returnValue;
		}

		public static bool Exists(Expression<Func<ProductReviewStatus, bool>> expression)
		{
			// Uses All(), so the repository's default filter applies, unlike in FirstOrDefault.
			return ProductReviewStatus.All().Any(expression);
		}

		/// <summary>
		/// Sets the repository from the expression.
		/// </summary>
		/// <param name="expression">The expression.</param>
		/// <returns></returns>
		public static IList<ProductReviewStatus> Find(Expression<Func<ProductReviewStatus, bool>> expression)
		{
			return ProductReviewStatus.GetRepo().Select(expression).ToList();
		}

		/// <summary>
		/// Sets all.
		/// </summary>
		/// <returns></returns>
		public static IQueryable<ProductReviewStatus> All()
		{
			return ProductReviewStatus.GetRepo().Select();
		}

		/// <summary>
		/// Saves this instance.
		/// </summary>
		public virtual void Save()
		{
			ProductReviewStatus.GetRepo().Save(this);
		}

		/// <summary>
		/// Deletes this instance.
		/// </summary>
		public virtual void Delete()
		{
			ProductReviewStatus.GetRepo().Delete(this);
		}

		/// <summary>
		/// Performs delete many.
		/// </summary>
		/// <param name="expression">The expression.</param>
		public static void Delete(Expression<Func<ProductReviewStatus, bool>> expression)
		{
			ProductReviewStatus.GetRepo().DeleteMany(expression);
		}
		public virtual int ProductReviewStatusId { get; protected set; }
		public virtual string Name { get; set; }
		public virtual bool Deleted { get; set; }
		public virtual Guid Guid { get; set; } = Guid.NewGuid();
	}
}
