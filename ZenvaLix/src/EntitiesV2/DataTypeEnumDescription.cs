using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;

namespace ZenvaLix.EntitiesV2
{


    /// <summary>
    ///		Descriptions for data type enums
    /// </summary>
    public class DataTypeEnumDescription : IEntity
    {
        private int? _hashCode;
        internal static IRepository<DataTypeEnumDescription> _repo = null;
        
		/// <summary>
		///		ZenvaLix entity id
		///		<para>References <see cref="ZenvaLix.EntitiesV2.DataTypeEnumDescription.DataTypeEnumDescription" /></para>
		/// </summary>
        public virtual int Id 
        {
        	get { return DataTypeEnumDescriptionId; }
        }

        /// <summary>
        /// Gets the hash code of the ZenvaLix.EntitiesV2.DataTypeEnumDescription.DataTypeEnumDescription.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Cached on first call, so hashing before the first save keeps the Id 0 hash for this
            // instance's lifetime.
            if (!_hashCode.HasValue)
                _hashCode = Id.GetHashCode();
            return _hashCode.Value;
        }
        
        public override bool Equals(Object obj)
	    {
	        var p = obj as DataTypeEnumDescription;
            if ((Object)p == null)
                return false;
        
            // Two unsaved descriptions both have Id 0; treating them as equal would merge distinct
            // new rows, so only the same instance matches.
            if (p.Id.Equals(0) && Id.Equals(0))
                 return Object.ReferenceEquals(this, obj);

			// After saving, equality depends only on the Id, not on culture or text.
			return Id.Equals(p.Id);
	    }

        public static bool operator ==(DataTypeEnumDescription x, DataTypeEnumDescription y) 
        {
            if (ReferenceEquals(x, y))
                return true;
            if (((Object)x == null) || ((Object)y == null))
                return false;
            return x.Equals(y);
        }

        public static bool operator !=(DataTypeEnumDescription x, DataTypeEnumDescription y)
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
	    public virtual int DataTypeEnumDescriptionId { get; protected set; }
    
		/// <summary>
		///		Culture information to support multilingual enums
		///		<para>Property of type string and is nullable since it does not have [NotNull]</para>
		/// </summary>
	    public virtual String CultureCode { get; set; }
    
		/// <summary>
		///		Displayname of the enum value
		///		<para>Property of type string and is not nullable</para>
		/// </summary>
	    public virtual String DisplayName { get; set; }
    
		/// <summary>
		///		Description of the enum value
		///		<para>Property of type string and is nullable since it does not have [NotNull]</para>
		/// </summary>
	    public virtual String Description { get; set; }
    
		/// <summary>
		///		Navigation/relation to data type enum
		///		<para>Property of type <see cref="ZenvaLix.EntitiesV2.DataTypeEnum.DataTypeEnum" /> and is nullable since it does not have [NotNull]</para>
		/// </summary>
	    public virtual DataTypeEnum DataTypeEnum { get; set; }
    
		/// <summary>
		///		ZenvaLix entity guid
		///		<para>Property of type Guid and is not nullable</para>
		/// </summary>
		public virtual Guid Guid { get; set; } = Guid.NewGuid()  ;
        #endregion

        #region Methods
        
        internal static IRepository<DataTypeEnumDescription> GetRepo()
        {
        	// Only a repository preset in _repo skips the licence check; a resolved one is not
        	// cached, so each call checks and resolves again.
        	if (_repo != null)
				return _repo;
			
			LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<IRepository<DataTypeEnumDescription>>();
        }

        public static DataTypeEnumDescription Get(object id)
        {
        	return GetRepo().Get(id);
        }

        public static DataTypeEnumDescription SingleOrDefault(Expression<Func<DataTypeEnumDescription, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static DataTypeEnumDescription FirstOrDefault(Expression<Func<DataTypeEnumDescription, bool>> expression)
        {
            // Tolerates several matches and returns the first one, where SingleOrDefault would
            // throw.
            return GetRepo().Select(expression).FirstOrDefault();
        }

		/// <summary>
		///		Checks if a given ZenvaLix.EntitiesV2.DataTypeEnumDescription.DataTypeEnumDescription exists in the database using the given expression
		/// </summary>
		/// <returns>
		///		Returns whether a given ZenvaLix.EntitiesV2.DataTypeEnumDescription.DataTypeEnumDescription exists in the database using the given expression
		/// </returns>
		public static bool Exists(Expression<Func<DataTypeEnumDescription, bool>> expression)
		{
			return All().Any(expression);
		}

        public static IList<DataTypeEnumDescription> Find(Expression<Func<DataTypeEnumDescription, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }

        /// <summary>
        ///		Returns a queryable collection of type of ZenvaLix.EntitiesV2.DataTypeEnumDescription.DataTypeEnumDescription
        /// </summary>
        /// <returns>
        ///		Returns a queryable collection of type of ZenvaLix.EntitiesV2.DataTypeEnumDescription.DataTypeEnumDescription
        /// </returns>
        public static IQueryable<DataTypeEnumDescription> All()
        {
            return GetRepo().Select();
        }
        
        /// <summary>
        ///		Saves a ZenvaLix.EntitiesV2.DataTypeEnumDescription entity and its underlying table using the classes inserting or updating methods
        /// </summary>
        public virtual void Save()
        {
        	GetRepo().Save(this);
        }
        
        /// <summary>
        ///		Deletes a ZenvaLix.EntitiesV2.DataTypeEnumDescription entity from its underlying table
        /// </summary>
        public virtual void Delete()
        {
        	GetRepo().Delete(this);
        }
        
        public static void Delete(Expression<Func<DataTypeEnumDescription, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }
        
        #endregion
    }
}
