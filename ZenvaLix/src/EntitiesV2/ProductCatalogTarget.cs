using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Marketing;
using ZenvaLix.Marketing.Targets;
using ZenvaLix.Licensing;

namespace ZenvaLix.EntitiesV2
{


    /// <summary>
    ///		A target (a qualifier and a display target), that determines if a line is to be displayed or not.
    /// </summary>
    public class ProductCatalogTarget : Target, IEntity, IDisplayTarget, ITarget, IOrderLineTarget, IOrderLineQualifier
    {
        private int? _hashCode;
        internal static IRepository<ProductCatalogTarget> _repo = null;
        
		/// <summary>
		///		ZenvaLix entity id
		///		<para>References <see cref="ZenvaLix.EntitiesV2.ProductCatalogTarget.ProductCatalogTarget" /></para>
		/// </summary>
        public virtual int Id 
        {
        	get { return ProductCatalogTargetId; }
        }

        /// <summary>
        /// Gets the hash code of the ZenvaLix.EntitiesV2.ProductCatalogTarget.ProductCatalogTarget.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Cached on first use, so a target hashed before it is saved keeps the Id 0 hash.
            if (!_hashCode.HasValue)
                _hashCode = Id.GetHashCode();
            return _hashCode.Value;
        }
        
        public override bool Equals(Object obj)
	    {
	        var p = obj as ProductCatalogTarget;
            if ((Object)p == null)
                return false;
        
            // Unsaved targets all have Id 0 and are equal only to themselves.
            if (p.Id.Equals(0) && Id.Equals(0))
                 return Object.ReferenceEquals(this, obj);

			return Id.Equals(p.Id);
	    }

        public static bool operator ==(ProductCatalogTarget x, ProductCatalogTarget y) 
        {
            if (ReferenceEquals(x, y))
                return true;
            if (((Object)x == null) || ((Object)y == null))
                return false;
            return x.Equals(y);
        }

        public static bool operator !=(ProductCatalogTarget x, ProductCatalogTarget y)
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
	    public virtual int ProductCatalogTargetId { get; protected set; }
    
		/// <summary>
		///		ZenvaLix entity
		///		<para>Property of type string and is not nullable</para>
		/// </summary>
	    public virtual String Name { get; set; }

		/// <summary>
		///		ZenvaLix entity guid
		///		<para>Property of type Guid and is not nullable</para>
		/// </summary>
		public virtual Guid Guid { get; set; } = Guid.NewGuid()  ;
        #endregion

        #region Methods
        
        internal static IRepository<ProductCatalogTarget> GetRepo()
        {
        	// A preset _repo is returned without the licence check; otherwise the check and
        	// resolve repeat on every call.
        	if (_repo != null)
				return _repo;
			
			LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<IRepository<ProductCatalogTarget>>();
        }

        public static ProductCatalogTarget Get(object id)
        {
        	return GetRepo().Get(id);
        }

        public static ProductCatalogTarget SingleOrDefault(Expression<Func<ProductCatalogTarget, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static ProductCatalogTarget FirstOrDefault(Expression<Func<ProductCatalogTarget, bool>> expression)
        {
            return GetRepo().Select(expression).FirstOrDefault();
        }

		/// <summary>
		///		Checks if a given ZenvaLix.EntitiesV2.ProductCatalogTarget.ProductCatalogTarget exists in the database using the given expression
		/// </summary>
		/// <returns>
		///		Returns whether a given ZenvaLix.EntitiesV2.ProductCatalogTarget.ProductCatalogTarget exists in the database using the given expression
		/// </returns>
		public static bool Exists(Expression<Func<ProductCatalogTarget, bool>> expression)
		{
			return All().Any(expression);
		}

        public static IList<ProductCatalogTarget> Find(Expression<Func<ProductCatalogTarget, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }

        /// <summary>
        ///		Returns a queryable collection of type of ZenvaLix.EntitiesV2.ProductCatalogTarget.ProductCatalogTarget
        /// </summary>
        /// <returns>
        ///		Returns a queryable collection of type of ZenvaLix.EntitiesV2.ProductCatalogTarget.ProductCatalogTarget
        /// </returns>
        public static IQueryable<ProductCatalogTarget> All()
        {
            return GetRepo().Select();
        }
        
        /// <summary>
        ///		Saves a ZenvaLix.EntitiesV2.ProductCatalogTarget entity and its underlying table using the classes inserting or updating methods
        /// </summary>
        public virtual void Save()
        {
        	GetRepo().Save(this);
        }
        
        /// <summary>
        ///		Deletes a ZenvaLix.EntitiesV2.ProductCatalogTarget entity from its underlying table
        /// </summary>
        public virtual void Delete()
        {
        	GetRepo().Delete(this);
        }
        
        public static void Delete(Expression<Func<ProductCatalogTarget, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }
        
        #endregion

        #region ITarget Members
        /// <summary>
		///		   Tries to determine whether or not the target is satisfied for a specific context.
		/// </summary>
		/// <param name="targetingContext">The context that represents the object that the target is matched against.</param>
		/// <returns>Returns a bool indicating the targets status.</returns>
        public virtual bool IsSatisfiedBy(TargetingContext targetingContext) 
		{
			// Matches by catalog name only, with an exact case-sensitive comparison; a rename on
			// either side breaks the match.
			return
				targetingContext.ProductCatalogs.Any(x => x.Name == this.Name);
		}
        #endregion

        #region IOrderLineTarget Members
        public virtual bool IsSatisfiedBy(OrderLine orderLine) 
		{
			// Runs a query over all catalogs each time: the line qualifies when a non-deleted
			// catalog with this name, in the same catalog group as the line's order, holds a
			// category with a product whose Sku equals the line's Sku.
			return ProductCatalog.All()
				.Any(x => x.Name == this.Name &&
					x.ProductCatalogGroup == orderLine.PurchaseOrder.ProductCatalogGroup &&
					x.Deleted == false &&
					x.Categories.Any(y => y.CategoryProductRelations.Any(z => z.Product.Sku == orderLine.Sku)));
		}
        #endregion
    }
}
