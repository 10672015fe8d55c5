using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
namespace ZenvaLix.EntitiesV2 {
	[Serializable]
	public class ShippingMethodPrice : IEntity { 
		private int? _hashCode;

		internal static IRepository<ShippingMethodPrice> _repo;

		public virtual int Id { get { return ShippingMethodPriceId; } }

		public virtual Guid Guid { get; set; } = Guid.NewGuid();

		#region Overrides

		public override int GetHashCode(){
			if (!_hashCode.HasValue){
				// Cached on first call and never recomputed, so an instance hashed while its id is
				// still 0 keeps that hash after it is saved and gets an id.
				_hashCode = Id.GetHashCode(); 
			}

			return _hashCode.Value;
		}

		/// <summary>
		/// Override Equals to always allow equality if the id's are the same.
		/// </summary>
		public override bool Equals(object obj) {
			var other = obj as ShippingMethodPrice;
		
			if (other == null) {
				return false;
			}
		
			var thisIsTransient = Equals(other.Id, default(Int32));
			var otherIsTransient = Equals(Id, default(Int32));

			// Both ids are 0, meaning neither record is saved, so only the very same instance
			// counts as equal. If just one id is 0, the id comparison below returns false.
			if (thisIsTransient && otherIsTransient) {
				return ReferenceEquals(this, obj);
			}
		
			return Id.Equals(other.Id);
		}

		public static bool operator == (ShippingMethodPrice x, ShippingMethodPrice y) {
		    // Null checks use ReferenceEquals so this operator does not call itself.
		    if (ReferenceEquals(x, y)) return true;
		    if (ReferenceEquals(x, null) || ReferenceEquals(y, null)) return false;
		    return x.Equals(y);
		}

		public static bool operator !=(ShippingMethodPrice x, ShippingMethodPrice y) { 
			return !(x == y); 
		} 
		#endregion
		/// <summary>
		/// Members are virtual so NHibernate can create proxies for lazy loading.
		/// </summary>
		public virtual Int32 ShippingMethodPriceId { get;  protected set; } 
		public virtual Decimal Price { get; set; } 

		#region Statics

		internal static IRepository<ShippingMethodPrice> GetRepo() { 
			// A repository placed in _repo skips the licence check. Otherwise the licence is
			// checked and the repository resolved on every call, because the resolved one is not
			// kept.
			if (_repo != null){
				return _repo;
			}
 
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<IRepository<ShippingMethodPrice>>(); 
		}


		/// <summary>
		/// Gets an instance of ShippingMethodPrice from the repository..
		/// </summary>
		/// <param name="id">The id</param>
		public static ShippingMethodPrice Get(object id) {
			return GetRepo().Get(id);
		}
	
		/// <summary>
		/// Gets an instance of ShippingMethodPrice from the repository..
		/// </summary>
		public static ShippingMethodPrice SingleOrDefault(Expression<Func<ShippingMethodPrice, bool>> expression) {
			return GetRepo().SingleOrDefault(expression);
		}


		/// <summary>
		/// Gets a instance of ShippingMethodPrice from the repository.
		/// </summary>
		public static ShippingMethodPrice FirstOrDefault(Expression<Func<ShippingMethodPrice, bool>> expression) {
			return GetRepo().Select(expression).FirstOrDefault();
		}

		/// <summary>
		/// Gets if any ShippingMethodPrice exists the repository..
		/// </summary>
		public static bool Exists(Expression<Func<ShippingMethodPrice, bool>> expression) {
			// Runs Any on the queryable from All, so it goes through the same licence check.
			return All().Any(expression);
		}

		/// <summary>
		/// Find and returns a list of ShippingMethodPrice form the repository.
		/// </summary>
		public static IList<ShippingMethodPrice> Find(Expression<Func<ShippingMethodPrice, bool>> expression) {
			return GetRepo().Select(expression).ToList();;
		}

		/// <summary>
		/// Returns a queryable interface to the ShippingMethodPrice source.
		/// </summary>
		public static IQueryable<ShippingMethodPrice> All() {
			return GetRepo().Select();
		}
	
		/// <summary>
		/// Save the instance to the repository
		/// </summary>
		public virtual void Save(){
				GetRepo().Save(this);
		}

		/// <summary>
		/// Delete the instance from the repository
		/// </summary>
		public virtual void Delete() {
			GetRepo().Delete(this);
		}

		/// <summary>
		/// Delete any entity matching the expression from the repository
		/// </summary>
		public static void Delete(Expression<Func<ShippingMethodPrice, bool>> expression) {
			GetRepo().DeleteMany(expression);
		}
	
		#endregion		

	 
		#region References
		public virtual PriceGroup PriceGroup { get; set; } 
		public virtual ShippingMethod ShippingMethod { get; set; } 
		#endregion

	}
}
