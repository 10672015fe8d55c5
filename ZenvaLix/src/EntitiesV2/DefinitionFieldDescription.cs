using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Infrastructure;
using System.Linq.Expressions;
// BaseClass template, write your own methods in the Data entity.
namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// Localized display name and description of a definition field, edited through generic
    /// properties.
    /// </summary>
    public class DefinitionFieldDescription : IEntity
    {
        /// <summary>
        /// Cached once so the hash stays stable within collections across a save.
        /// </summary>
        private int? _hashCode;

		internal static IRepository<DefinitionFieldDescription> _repo;

        public virtual int Id { get { return DefinitionFieldDescriptionId;} }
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
            var val = obj as DefinitionFieldDescription;
            if (val == null) { return false; }

            // An Id of 0 marks an unsaved description.
            bool thisIsNew = Object.Equals(val.Id, default(Int32));
            bool valIsNew = Object.Equals(Id, default(Int32));

            // Two unsaved descriptions are equal only as the same instance.
            if (thisIsNew && valIsNew) { return ((object)this) == obj; }
            return Id.Equals(val.Id);
        }
        public static bool operator ==(DefinitionFieldDescription x, DefinitionFieldDescription y)
        {
            if (ReferenceEquals(x, y)) { return true; }
            if(((object)x == null) || ((object)y == null))
                return false;
            return x.Equals(y);
        }

        public static bool operator !=(DefinitionFieldDescription x, DefinitionFieldDescription y)
       {
           return !(x == y);
       }

		
        					public virtual int DefinitionFieldDescriptionId { get; protected set; }
		
		
        					public virtual string CultureCode { get; set; }
		
		
        					public virtual string DisplayName { get; set; }
		
		
        					public virtual string Description { get; set; }



        /// <summary>
        /// Runs the licence check before resolving when no repository is assigned to _repo.
        /// </summary>
        internal static IRepository<DefinitionFieldDescription> GetRepo()
        {
            if (_repo != null)
                return _repo;

            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();

            return ObjectFactory.Instance.Resolve<IRepository<DefinitionFieldDescription>>();

        }

		public static DefinitionFieldDescription Get(object id)
		{
			return ((IRepository<DefinitionFieldDescription>)GetRepo()).Get(id);
		}
		/// <summary>
		/// Returns the first DefinitionFieldDescription. If there is more than one element with the expression will an exception be thrown.
        /// <example>
        ///    myEntities = Uc_DefinitionFieldDescription.Where(e => e.Name == "foo")
        /// </example>
		/// </summary>
		/// <returns>If nothing can be found in the database will null be returned.</returns>
		public static DefinitionFieldDescription SingleOrDefault(Expression<Func<DefinitionFieldDescription, bool>> expression)
		{
			// Throws on more than one match; null when nothing matches.
			return GetRepo().SingleOrDefault(expression);
		}
		/// <summary>
        /// Returns the first DefinitionFieldDescription. If there are several instances will <c>First</c> return the first instance.
        /// <example>
        ///    myEntities = Uc_DefinitionFieldDescription.Where(e => e.Name == "foo")
        /// </example>        
		/// </summary>
		/// <returns>If nothing can be found in the database will null be returned.</returns>
		public static DefinitionFieldDescription FirstOrDefault(Expression<Func<DefinitionFieldDescription, bool>> expression)
		{
			return GetRepo().Select(expression).FirstOrDefault();
		}

		public static bool Exists(Expression<Func<DefinitionFieldDescription, bool>> expression)
		{
		    return All().Any(expression);
		}
		public static IList<DefinitionFieldDescription> Find(Expression<Func<DefinitionFieldDescription, bool>> expression)
		{
			return GetRepo().Select(expression).ToList();
		}
		public static IQueryable<DefinitionFieldDescription> All() 
		{
			return GetRepo().Select();
		}

		public virtual void Save()
		{ 
			((IRepository<DefinitionFieldDescription>)GetRepo()).Save(this);
		}
		public virtual void Delete()
		{
			((IRepository<DefinitionFieldDescription>)GetRepo()).Delete(this);
		}
        public static void Delete(Expression<Func<DefinitionFieldDescription, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}

        
        /// <summary>
        /// Many-to-one relationship.        
        /// </summary>
		public virtual DefinitionField DefinitionField {get; set;}


        /// <summary>
        /// Gets a collection of base properties
        /// </summary>
        /// <remarks>
        /// These properties are then mapped into the class. The reason is that we want to make it dynamic.
        /// </remarks>
        public virtual ICollection<ZenvaLix.EntitiesV2.Definitions.IProperty> GetMetaData()
        {
            // Property list that editors fill; each entry's field name must match a property of
            // this class for Update.
            var list = new List<ZenvaLix.EntitiesV2.Definitions.IProperty>();

            // The third argument "DisplayName" is the property name Update writes back to.
            list.Add(new Property(new GenericDefinitionField(DataType.SingleOrDefault(x => x.TypeName == "ShortText"), "Display Name", "DisplayName"), DisplayName));
            // Description is edited as rich text; its name must stay "Description" to map back.
            list.Add(new Property(new GenericDefinitionField(DataType.SingleOrDefault(x => x.TypeName == "RichText"), "Description", "Description"), Description));

            return list;
        }
        
        /// <summary>
        /// Writes each item's value to the property named by its definition field through
        /// reflection.
        /// </summary>
        public virtual void Update(ICollection<ZenvaLix.EntitiesV2.Definitions.IProperty> list)
        {
            // An item whose field name has no matching property makes GetProperty return null and
            // the write throws.
            foreach (var item in list)
                GetType().GetProperty(item.GetDefinitionField().Name).SetValue(this, item.GetValue(), null);
        }
        public virtual Guid Guid { get; set; } = Guid.NewGuid();

    }

}
