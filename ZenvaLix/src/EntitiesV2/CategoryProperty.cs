using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Infrastructure;
using System.Linq.Expressions;
// BaseClass template, write your own methods in the Data entity.
namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// Value of one definition field for one category and culture, stored as culture-neutral text.
    /// </summary>
    public class CategoryProperty : IEntity, ZenvaLix.EntitiesV2.Definitions.IProperty
    {
        /// <summary>
        /// Cached so that the hash stays fixed once taken, even after saving assigns an Id.
        /// </summary>
        private int? _hashCode;

		internal static IRepository<CategoryProperty> _repo;

        public virtual int Id { get { return CategoryPropertyId;} }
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
            var val = obj as CategoryProperty;
            if (val == null) { return false; }

            // Id 0 marks an unsaved property.
            bool thisIsNew = Object.Equals(val.Id, default(Int32));
            bool valIsNew = Object.Equals(Id, default(Int32));

            // Unsaved properties are equal only as the same instance.
            if (thisIsNew && valIsNew) { return ((object)this) == obj; }
            // Saved properties compare by Id only, not by value or culture.
            return Id.Equals(val.Id);
        }
        public static bool operator ==(CategoryProperty x, CategoryProperty y)
        {
            if (ReferenceEquals(x, y)) { return true; }
            if(((object)x == null) || ((object)y == null))
                return false;
            return x.Equals(y);
        }

        public static bool operator !=(CategoryProperty x, CategoryProperty y)
       {
           return !(x == y);
       }

		
        					public virtual int CategoryPropertyId { get; protected set; }
		
		
        					public virtual string Value { get; set; }
		
		
        /// <summary>
        /// Culture (e.g. en-US)
        /// </summary>
        					public virtual string CultureCode { get; set; }



        /// <summary>
        /// Licence is checked before the repository is resolved, unless _repo is assigned.
        /// </summary>
        internal static IRepository<CategoryProperty> GetRepo()
        {
            if (_repo != null)
                return _repo;

            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();

            return ObjectFactory.Instance.Resolve<IRepository<CategoryProperty>>();

        }

		public static CategoryProperty Get(object id)
		{
			return ((IRepository<CategoryProperty>)GetRepo()).Get(id);
		}
		/// <summary>
		/// Returns the first CategoryProperty. If there is more than one element with the expression will an exception be thrown.
        /// <example>
        ///    myEntities = Uc_CategoryProperty.Where(e => e.Name == "foo")
        /// </example>
		/// </summary>
		/// <returns>If nothing can be found in the database will null be returned.</returns>
		public static CategoryProperty SingleOrDefault(Expression<Func<CategoryProperty, bool>> expression)
		{
			// Throws when more than one property matches; null when none.
			return GetRepo().SingleOrDefault(expression);
		}
		/// <summary>
        /// Returns the first CategoryProperty. If there are several instances will <c>First</c> return the first instance.
        /// <example>
        ///    myEntities = Uc_CategoryProperty.Where(e => e.Name == "foo")
        /// </example>        
		/// </summary>
		/// <returns>If nothing can be found in the database will null be returned.</returns>
		public static CategoryProperty FirstOrDefault(Expression<Func<CategoryProperty, bool>> expression)
		{
			// Takes the first matching property, or null.
			return GetRepo().Select(expression).FirstOrDefault();
		}

		public static bool Exists(Expression<Func<CategoryProperty, bool>> expression)
		{
		    return All().Any(expression);
		}
		public static IList<CategoryProperty> Find(Expression<Func<CategoryProperty, bool>> expression)
		{
			return GetRepo().Select(expression).ToList();
		}
		public static IQueryable<CategoryProperty> All() 
		{
			return GetRepo().Select();
		}

		public virtual void Save()
		{ 
			((IRepository<CategoryProperty>)GetRepo()).Save(this);
		}
		public virtual void Delete()
		{
			((IRepository<CategoryProperty>)GetRepo()).Delete(this);
		}
        public static void Delete(Expression<Func<CategoryProperty, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}

        
        /// <summary>
        /// Many-to-one relationship.        
        /// </summary>
		public virtual Category Category {get; set;}

        
        /// <summary>
        /// Many-to-one relationship.        
        /// </summary>
		public virtual DefinitionField DefinitionField {get; set;}


        /// <summary>
        /// Get definition field.
        /// </summary>
        public virtual ZenvaLix.EntitiesV2.Definitions.IDefinitionField GetDefinitionField() { return this.DefinitionField; }
        /// <summary>
        /// Set value according to valuetype from DefinitionField
        /// </summary>
        public virtual void SetValue(object value) { this.Value = value == null ? string.Empty : TypeConversionHelpers.GetCultureNeutralValue(value, this.DefinitionField.DataType.DefinitionName); }
        /// <summary>
        /// Get the value of the Property
        /// </summary>
        /// <remarks>
        /// This method should be over written
        /// </remarks>
        public virtual object GetValue() { return this.Value; }
        /// <summary>
        /// Fresh Guid for each new property.
        /// </summary>
        public virtual Guid Guid { get; set; } = Guid.NewGuid();

    }

}
