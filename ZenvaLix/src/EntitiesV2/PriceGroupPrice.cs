namespace ZenvaLix.EntitiesV2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Infrastructure;
    using Licensing;
    using System.Linq.Expressions;
    
    [Serializable]
    public class PriceGroupPrice : IEntity
    {
        #region Id and hashcode code: Used to determine object identity

		/// <summary>
		/// Cached on first use so the hash never changes for the object's life, even if Id changes
		/// later. An object hashed before it has an Id keeps the hash of 0.
		/// </summary>
		private int? _hashCode = null;
        
		/// <summary>
		/// An Id of 0 marks a transient item, which Equals compares by reference.
		/// </summary>
		public virtual int Id { get { return PriceGroupPriceId; } }

        public override int GetHashCode()
        {
            if (!_hashCode.HasValue)
                _hashCode = Id.GetHashCode();

            return _hashCode.Value;
        }
        
        public override bool Equals(object obj)
        {
			PriceGroupPrice itemToCompare = obj as PriceGroupPrice;

			if (ReferenceEquals(itemToCompare, null))
				return false;
			
			// if the ids are equal and the ids belong to a transient object
			// then compare the objects on reference equality
			
			if (object.Equals(itemToCompare.Id, 0) && object.Equals(this.Id, 0))
				return ReferenceEquals(this, obj);
			else
				return this.Id.Equals(itemToCompare.Id);
        }

        public static bool operator ==(PriceGroupPrice x, PriceGroupPrice y)
        {
			if(ReferenceEquals(x, y))
				return true;
			
			// The casts to object make these null checks skip this operator, so it cannot call
			// itself. Both null was already handled above as equal.
			if(((object)x == null) || ((object)y == null))
				return false;
				
            return x.Equals(y);
        }
        
        public static bool operator !=(PriceGroupPrice x, PriceGroupPrice y)
        {
            return !(x == y);
        }

        #endregion

        public virtual int PriceGroupPriceId { get; protected set; }

        public virtual decimal? Price { get; set; }

        public virtual decimal? DiscountPrice { get; set; }
        
		#region Static Methods


        internal static IRepository<PriceGroupPrice> _repo;
        internal static IRepository<PriceGroupPrice> GetRepo()
        {
            // Once _repo is set, the licence check is skipped. While it is null, the licence is
            // checked on every call, and the resolved repository is returned without being kept.
            if(_repo != null) return _repo;
            
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<IRepository<PriceGroupPrice>>();
		}

        /// <summary>
        /// Returns an instance of the item with the specified id
        /// </summary>
        /// <param name="id"></param>
        /// <returns>ZenvaLix.EntitiesV2.PriceGroupPrice with Id = id</returns>
        public static PriceGroupPrice Get(object id)
        {
			IRepository<PriceGroupPrice> repo = GetRepo();
			return repo.Get(id);
        }
        
        
        /// <summary>
        /// Returns the first item that matches the expression, will throw an exception if more than one item match the expression
        /// </summary>
        /// <param name="expression"></param>
        /// <returns>ZenvaLix.EntitiesV2.PriceGroupPrice</returns>
		public static PriceGroupPrice SingleOrDefault(Expression<Func<PriceGroupPrice, bool>> expression)
        {
            IRepository<PriceGroupPrice> repo = GetRepo();
            return repo.SingleOrDefault(expression);
        }

		/// <summary>
		/// Returns the first item that matches the expression
		/// </summary>
		/// <param name="expression"></param>
		/// <returns>ZenvaLix.EntitiesV2.PriceGroupPrice</returns>
		public static PriceGroupPrice FirstOrDefault(Expression<Func<PriceGroupPrice, bool>> expression)
		{
            IRepository<PriceGroupPrice> repo = GetRepo();
            // Unlike SingleOrDefault, several matches do not throw. No order is given, so which
            // match comes back is up to the store.
            return repo.Select(expression).FirstOrDefault();
		}


        /// <summary>
        /// Returns whether any item matches the expression
        /// </summary>
        /// <param name="expression"></param>
        /// <returns>bool</returns>
        public static bool Exists(Expression<Func<PriceGroupPrice, bool>> expression)
        {
            // This goes through All(), so the test runs against the repository's query rather than
            // a loaded list.
            return All().Any(expression);
        }
        

        /// <summary>
        /// Returns a list of items that matche the expression
        /// </summary>
        /// <param name="expression"></param>
        /// <returns>IList<ZenvaLix.EntitiesV2.PriceGroupPrice></returns>
		public static IList<PriceGroupPrice> Find(Expression<Func<PriceGroupPrice, bool>> expression)
		{
            IRepository<PriceGroupPrice> repo = GetRepo();
            // ToList runs the query now, while All() stays deferred until enumerated.
            return repo.Select(expression).ToList<PriceGroupPrice>();
		}
		
        /// <summary>
        /// Returns all the items as a queryable, enabling LINQ query
        /// </summary>
        /// <returns>IQueryable<ZenvaLix.EntitiesV2.PriceGroupPrice></returns>
        public static IQueryable<PriceGroupPrice> All()
        {
            return GetRepo().Select();
        }
        
        #endregion
        
        #region Instance Methods or Virtual Properties

		public virtual void Save() 
		{
			IRepository<PriceGroupPrice> repo = GetRepo();
			repo.Save(this);
		} 
		
		public virtual void Delete()
		{
			IRepository<PriceGroupPrice> repo = GetRepo();
			repo.Delete(this);
		}
		
		/// <summary>
		/// Deletes multiple items
		/// </summary>
		public static void Delete(Expression<Func<PriceGroupPrice, bool>> expression)
		{
            IRepository<PriceGroupPrice> repo = GetRepo();
            repo.DeleteMany(expression);
		}

        public virtual PriceGroup PriceGroup { get; set; }
        public virtual Product Product { get; set; }

        #endregion

    }
}
