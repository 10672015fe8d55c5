/*
 * Represents a country record with a name and a culture code, soft-deletable through its Deleted
 * flag. Static data-access helpers send every query, save and delete through the repository
 * returned by GetRepo. Identity comes from CountryId: equality, the == and != operators and the
 * cached hash code all work from Id, and unsaved instances (Id 0) are equal only to themselves.
 * TwoLetterISORegionName derives a region code from Culture and falls back to the raw Culture
 * string when it cannot be parsed.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;

using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Runtime;

using ZenvaLix.Extensions;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Status;
using ZenvaLix.Marketing;
using ZenvaLix.Pipelines;
using ZenvaLix.Search;
using ZenvaLix.Search.Facets;
using ZenvaLix.Security;
using ZenvaLix.Transactions;
using ZenvaLix.Transactions.Payments;
using ZenvaLix.Transactions.Shipping;


namespace ZenvaLix.EntitiesV2
{
	[Serializable]
	public partial class Country : ISoftDeletableEntity, IEntity, INamedEntity, INamed, INamedReadOnly
	{
		
		/// <summary>
		/// Caches the first hash computed. It is kept even if CountryId changes later, so an
		/// instance hashed as 0 before saving still hashes as 0 afterwards and stays findable in a
		/// hash set it was added to.
		/// </summary>
		private int? _hashCode;
		internal static ISoftDeletableRepository<Country> _repo;
		
		//Properties
		
		public virtual int Id
		{ 
			get { return CountryId; } 
		}
		
		
		#region Operator overrides
		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode()
		{
			// check for existing hashcode and bobble it back    
			return _hashCode ?? (_hashCode = Id.GetHashCode()).Value;
		}
		
		/// <summary>
		/// Determines whether the specified Object is equal to the current Object.
		/// </summary>
		public override bool Equals(object obj)
		{
			Country compareTo = obj as Country;
			
			if (compareTo == null) return false;
			
			// Two unsaved instances both have Id 0, so they match only when they are the same
			// object. A saved Id 5 against an unsaved 0 falls through and compares unequal.
			if ((compareTo.Id.Equals(default(int))) && Id.Equals(default(int))) return (ReferenceEquals(this, obj));
			
			return Id.Equals(compareTo.Id);
		}
		
		public static bool operator ==(Country x, Country y)
		{
			if (ReferenceEquals(x, y)) return true;
			if (((object)x == null) || ((object)y == null)) return false;
			
			return x.Equals(y);
		}

		public static bool operator !=(Country x, Country y)
		{
			return !(x == y);
		}
		#endregion

		[ReadOnly(true)]
		public virtual int CountryId { get; protected set; }
		
		
		public virtual string Name { get; set; }
		
		public virtual string Culture { get; set; }
		
		public virtual bool Deleted { get; set; }

		public virtual Guid Guid { get; set; } = Guid.NewGuid();

		#region Custom Code
		
		internal static ISoftDeletableRepository<Country> GetRepo()
		{
			// Without _repo, a repository is resolved on each call after the licensing check and
			// is not stored.
			if(_repo != null)
				return _repo;
			
			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<ISoftDeletableRepository<Country>>();
		}

		public static Country Get(object id)
		{
			return GetRepo().Get(id);
		}

		public static Country SingleOrDefault(Expression<Func<Country, bool>> expression)
		{
			return GetRepo().SingleOrDefault(expression);
		}

		public static Country FirstOrDefault(Expression<Func<Country, bool>> expression)
		{
			var repo = GetRepo();
			// IncludeAll is turned on only for this one query and switched back off afterwards, so
			// other calls on the same repository run with it off.
			repo.IncludeAll = true;
			var result = repo.Select(expression).FirstOrDefault();
			repo.IncludeAll = false;
			return result;
		}

		public static bool Exists(Expression<Func<Country, bool>> expression)
		{
			return All().Any(expression);
		}

		public static IList<Country> Find(Expression<Func<Country, bool>> expression)
		{
			return GetRepo().Select(expression).ToList();
		}

		public static IQueryable<Country> All()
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
		
		public static void Delete(Expression<Func<Country, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}
		#endregion

		//Relations
		
		private ICollection<ShippingMethod> _shippingMethods = new List<ShippingMethod>();

		public virtual ICollection<ShippingMethod> ShippingMethods
		{
			
			get {
				return _shippingMethods;
			}
			set
			{
				_shippingMethods = value;
			}	
		}

		/// <summary>
		/// Takes the culture code that is stored against the country, 
		/// e.g, en-US, and returns just "US".
		/// </summary>
		public virtual string TwoLetterISORegionName
		{
			get
			{
				if (string.IsNullOrEmpty(Culture))
				{
					return null;
				}

				try
				{
					// Example: Culture "en-US" gives a RegionInfo whose TwoLetterISORegionName is
					// "US". A name RegionInfo rejects throws ArgumentException, and the raw
					// Culture is returned instead.
					var info = new RegionInfo(Culture);
					return info.TwoLetterISORegionName;
				}
				catch (ArgumentException)
				{
					// something went wrong so fallback to original (e.g., DK rather than da-DK
					return Culture;
				}
			}
		}
	}
}
