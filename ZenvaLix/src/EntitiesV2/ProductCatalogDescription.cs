using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.EntitiesV2
{
	/// <summary>
	/// Display name of a product catalog for one culture, given by CultureCode. Saved objects
	/// compare by Id; unsaved ones (Id 0) compare only by reference.
	/// </summary>
	public class ProductCatalogDescription : IEntity
	{
		/// <summary>
		/// Cached on first call and kept after saving, so an object should not sit in a hash set
		/// across its first save.
		/// </summary>
		private int? _hashCode;

		public virtual int Id => ProductCatalogDescriptionId;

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
			ProductCatalogDescription that = obj as ProductCatalogDescription;

			if(that == null) return false;
			// Without this, all unsaved descriptions would count as one because they share Id 0.
			if(Equals(that.Id, 0) && Equals(this.Id, 0)) return ReferenceEquals(this, obj);

			return Id.Equals(that.Id);
		}

		/// <summary>
		/// Returns true if x and y are equal
		/// </summary>
		/// <returns>
		/// true if objects are equals, false otherwise
		/// </returns>
		public static bool operator ==(ProductCatalogDescription x, ProductCatalogDescription y)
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
		public static bool operator !=(ProductCatalogDescription x, ProductCatalogDescription y)
		{
			return !(x == y);
		}

		public virtual int ProductCatalogDescriptionId { get; protected set; }

		public virtual Guid Guid { get; set; } = Guid.NewGuid();

		public virtual string CultureCode { get; set; }

		public virtual string DisplayName { get; set; }

		internal static IRepository<ProductCatalogDescription> _repo;

		/// <summary>
		/// A preset _repo skips the license check; otherwise each call checks the license and
		/// resolves a repository.
		/// </summary>
		internal static IRepository<ProductCatalogDescription> GetRepo()
		{
			if (_repo != null)
				return _repo;

			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<IRepository<ProductCatalogDescription>>();
		}

		public static ProductCatalogDescription Get(object id)
		{
			return GetRepo().Get(id);
		}

		public static ProductCatalogDescription SingleOrDefault(Expression<Func<ProductCatalogDescription, bool>> expression)
		{
			return GetRepo().SingleOrDefault(expression);
		}

		public static ProductCatalogDescription FirstOrDefault(Expression<Func<ProductCatalogDescription, bool>> expression)
		{
			return GetRepo().Select(expression).FirstOrDefault();
		}

		public static bool Exists(Expression<Func<ProductCatalogDescription, bool>> expression)
		{
			// The expression runs through All(), so it has to be one the repository's query
			// provider can translate.
			return All().Any(expression);
		}

		public static IList<ProductCatalogDescription> Find(Expression<Func<ProductCatalogDescription, bool>> expression)
		{
			return GetRepo().Select(expression).ToList();
		}

		public static IQueryable<ProductCatalogDescription> All()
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

		public static void Delete(Expression<Func<ProductCatalogDescription, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}

		public virtual ProductCatalog ProductCatalog { get; set; }
	}
}
