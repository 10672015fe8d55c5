using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;

namespace ZenvaLix.EntitiesV2
{


    /// <summary>
    ///		Junction table enabling order lines and discounts to be tied
    /// </summary>
    public class OrderLineDiscountRelation : IEntity
    {
        private int? _hashCode;
        internal static IRepository<OrderLineDiscountRelation> _repo = null;
        
		/// <summary>
		///		ZenvaLix entity id
		///		<para>References <see cref="ZenvaLix.EntitiesV2.OrderLineDiscountRelation.OrderLineDiscountRelation" /></para>
		/// </summary>
        public virtual int Id 
        {
        	get { return OrderLineDiscountRelationId; }
        }

        /// <summary>
        /// Gets the hash code of the ZenvaLix.EntitiesV2.OrderLineDiscountRelation.OrderLineDiscountRelation.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash is fixed on first use, so a relation hashed before saving keeps the hash of
            // Id 0.
            if (!_hashCode.HasValue)
                _hashCode = Id.GetHashCode();
            return _hashCode.Value;
        }
        
        public override bool Equals(Object obj)
	    {
	        var p = obj as OrderLineDiscountRelation;
            if ((Object)p == null)
                return false;
        
            // Unsaved relations share Id 0 and are equal only to the same instance.
            if (p.Id.Equals(0) && Id.Equals(0))
                 return Object.ReferenceEquals(this, obj);

			return Id.Equals(p.Id);
	    }

        public static bool operator ==(OrderLineDiscountRelation x, OrderLineDiscountRelation y) 
        {
            if (ReferenceEquals(x, y))
                return true;
            if (((Object)x == null) || ((Object)y == null))
                return false;
            return x.Equals(y);
        }

        public static bool operator !=(OrderLineDiscountRelation x, OrderLineDiscountRelation y)
        {
        	return !(x == y);
	    }
        
        #region Properties
        
		/// <summary>
		///		ZenvaLix entity
		///		<para>Property of type int and is auto incrementing since it is a primary key field</para>
		///		<para>Is an auto incrementing field since it is the identity/primary key field for the table</para>
		///		<para>Is the primary key field for the table</para>
		///		<para>References itself</para>
		/// </summary>
	    public virtual int OrderLineDiscountRelationId { get; protected set; }
    
		/// <summary>
		///		ZenvaLix entity guid
		///		<para>Property of type Guid and is not nullable</para>
		/// </summary>
		public virtual Guid Guid { get; set; } = Guid.NewGuid()  ;
        #endregion

        #region Methods
        
        internal static IRepository<OrderLineDiscountRelation> GetRepo()
        {
        	// A preset _repo bypasses the licence check; otherwise it runs on every call because
        	// the resolved repository is not kept.
        	if (_repo != null)
				return _repo;
			
			LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<IRepository<OrderLineDiscountRelation>>();
        }

        public static OrderLineDiscountRelation Get(object id)
        {
        	return GetRepo().Get(id);
        }

        public static OrderLineDiscountRelation SingleOrDefault(Expression<Func<OrderLineDiscountRelation, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static OrderLineDiscountRelation FirstOrDefault(Expression<Func<OrderLineDiscountRelation, bool>> expression)
        {
            // Takes the first match instead of failing when more than one row matches, as
            // SingleOrDefault would.
            return GetRepo().Select(expression).FirstOrDefault();
        }

		/// <summary>
		///		Checks if a given ZenvaLix.EntitiesV2.OrderLineDiscountRelation.OrderLineDiscountRelation exists in the database using the given expression
		/// </summary>
		/// <returns>
		///		Returns whether a given ZenvaLix.EntitiesV2.OrderLineDiscountRelation.OrderLineDiscountRelation exists in the database using the given expression
		/// </returns>
		public static bool Exists(Expression<Func<OrderLineDiscountRelation, bool>> expression)
		{
			return All().Any(expression);
		}

        public static IList<OrderLineDiscountRelation> Find(Expression<Func<OrderLineDiscountRelation, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }

        /// <summary>
        ///		Returns a queryable collection of type of ZenvaLix.EntitiesV2.OrderLineDiscountRelation.OrderLineDiscountRelation
        /// </summary>
        /// <returns>
        ///		Returns a queryable collection of type of ZenvaLix.EntitiesV2.OrderLineDiscountRelation.OrderLineDiscountRelation
        /// </returns>
        public static IQueryable<OrderLineDiscountRelation> All()
        {
            return GetRepo().Select();
        }
        
        /// <summary>
        ///		Saves a ZenvaLix.EntitiesV2.OrderLineDiscountRelation entity and its underlying table using the classes inserting or updating methods
        /// </summary>
        public virtual void Save()
        {
        	GetRepo().Save(this);
        }
        
        /// <summary>
        ///		Deletes a ZenvaLix.EntitiesV2.OrderLineDiscountRelation entity from its underlying table
        /// </summary>
        public virtual void Delete()
        {
        	GetRepo().Delete(this);
        }
        
        public static void Delete(Expression<Func<OrderLineDiscountRelation, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }
        
        #endregion
    }
}
