using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;

namespace ZenvaLix.EntitiesV2
{


    /// <summary>
    ///		Table description for entity UI description fields
    /// </summary>
    public class EntityUiDescription : IEntity
    {
        private int? _hashCode;
        internal static IRepository<EntityUiDescription> _repo = null;
        
		/// <summary>
		///		ZenvaLix entity id
		///		<para>References <see cref="ZenvaLix.EntitiesV2.EntityUiDescription.EntityUiDescription" /></para>
		/// </summary>
        public virtual int Id 
        {
        	get { return EntityUiDescriptionId; }
        }

        /// <summary>
        /// Gets the hash code of the ZenvaLix.EntitiesV2.EntityUiDescription.EntityUiDescription.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash is cached on first call, so an entity hashed while its Id is still 0 keeps
            // the hash of 0 after it is saved and given an Id; it stays findable in a set or
            // dictionary it was added to before saving.
            if (!_hashCode.HasValue)
                _hashCode = Id.GetHashCode();
            return _hashCode.Value;
        }
        
        public override bool Equals(Object obj)
	    {
	        var p = obj as EntityUiDescription;
            if ((Object)p == null)
                return false;
        
            // Two unsaved entities both have Id 0, so they are equal only when they are the same
            // instance; otherwise every new row would compare equal to every other.
            if (p.Id.Equals(0) && Id.Equals(0))
                 return Object.ReferenceEquals(this, obj);

			// Once saved, identity is the database Id alone; other property values are ignored.
			return Id.Equals(p.Id);
	    }

        public static bool operator ==(EntityUiDescription x, EntityUiDescription y) 
        {
            // Covers both sides being null and the same instance before any member is touched.
            if (ReferenceEquals(x, y))
                return true;
            // The casts to Object make these null checks call reference equality instead of
            // recursing into this operator.
            if (((Object)x == null) || ((Object)y == null))
                return false;
            return x.Equals(y);
        }

        public static bool operator !=(EntityUiDescription x, EntityUiDescription y)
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
	    public virtual int EntityUiDescriptionId { get; protected set; }
    
		/// <summary>
		///		ZenvaLix entity
		///		<para>Property of type string and is not nullable</para>
		/// </summary>
	    public virtual String DisplayName { get; set; }
    
		/// <summary>
		///		ZenvaLix entity
		///		<para>Property of type string and is nullable since it does not have [NotNull]</para>
		/// </summary>
	    public virtual String Description { get; set; }
    
		/// <summary>
		///		ZenvaLix entity
		///		<para>Property of type string and is nullable since it does not have [NotNull]</para>
		/// </summary>
	    public virtual String CultureCode { get; set; }
    
		/// <summary>
		///		Entity UI and Entity UI description IDs mapped together
		///		<para>Property of type <see cref="ZenvaLix.EntitiesV2.EntityUi.EntityUi" /> and is nullable since it does not have [NotNull]</para>
		///		<para>Foreign key on table <see href="ZenvaLix.EntitiesV2.EntityUiDescription.EntityUi" /></para>
		/// </summary>
	    public virtual EntityUi EntityUi { get; set; }
    
		/// <summary>
		///		ZenvaLix entity guid
		///		<para>Property of type Guid and is not nullable</para>
		/// </summary>
		public virtual Guid Guid { get; set; } = Guid.NewGuid()  ;
        #endregion

        #region Methods
        
        internal static IRepository<EntityUiDescription> GetRepo()
        {
        	// A repository assigned to _repo is used as is and skips the licence check; otherwise
        	// the licence check runs before each resolve.
        	if (_repo != null)
				return _repo;
			
			LicensingService.AuthenticateLicense();
			// The resolved repository is not stored in _repo, so every call without one set
			// resolves again.
			return ObjectFactory.Instance.Resolve<IRepository<EntityUiDescription>>();
        }

        public static EntityUiDescription Get(object id)
        {
        	return GetRepo().Get(id);
        }

        public static EntityUiDescription SingleOrDefault(Expression<Func<EntityUiDescription, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static EntityUiDescription FirstOrDefault(Expression<Func<EntityUiDescription, bool>> expression)
        {
            // Unlike SingleOrDefault, this does not fail when several rows match; it takes the
            // first the query returns.
            return GetRepo().Select(expression).FirstOrDefault();
        }

		/// <summary>
		///		Checks if a given ZenvaLix.EntitiesV2.EntityUiDescription.EntityUiDescription exists in the database using the given expression
		/// </summary>
		/// <returns>
		///		Returns whether a given ZenvaLix.EntitiesV2.EntityUiDescription.EntityUiDescription exists in the database using the given expression
		/// </returns>
		public static bool Exists(Expression<Func<EntityUiDescription, bool>> expression)
		{
			// Builds on All(), so the predicate runs as part of the repository query rather than
			// over loaded objects.
			return All().Any(expression);
		}

        public static IList<EntityUiDescription> Find(Expression<Func<EntityUiDescription, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }

        /// <summary>
        ///		Returns a queryable collection of type of ZenvaLix.EntitiesV2.EntityUiDescription.EntityUiDescription
        /// </summary>
        /// <returns>
        ///		Returns a queryable collection of type of ZenvaLix.EntitiesV2.EntityUiDescription.EntityUiDescription
        /// </returns>
        public static IQueryable<EntityUiDescription> All()
        {
            return GetRepo().Select();
        }
        
        /// <summary>
        ///		Saves a ZenvaLix.EntitiesV2.EntityUiDescription entity and its underlying table using the classes inserting or updating methods
        /// </summary>
        public virtual void Save()
        {
        	GetRepo().Save(this);
        }
        
        /// <summary>
        ///		Deletes a ZenvaLix.EntitiesV2.EntityUiDescription entity from its underlying table
        /// </summary>
        public virtual void Delete()
        {
        	GetRepo().Delete(this);
        }
        
        public static void Delete(Expression<Func<EntityUiDescription, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }
        
        #endregion
    }
}
