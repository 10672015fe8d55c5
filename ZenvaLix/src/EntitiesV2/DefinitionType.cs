using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Infrastructure;
using System.Linq.Expressions;
// BaseClass template, write your own methods in the Data entity.
namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// Soft-deletable entity: its repository can filter out rows marked Deleted.
    /// </summary>
    public class DefinitionType : ISoftDeletableEntity, IEntity
    {
        private int? _hashCode;

		/// <summary>
		/// Assigning _repo skips the licence check and the resolve.
		/// </summary>
		internal static ISoftDeletableRepository<DefinitionType> _repo;

        public virtual int Id { get { return DefinitionTypeId;} }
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
            var val = obj as DefinitionType;
            if (val == null) { return false; }

            // An Id of 0 marks an instance not yet saved.
            bool thisIsNew = Object.Equals(val.Id, default(Int32));
            bool valIsNew = Object.Equals(Id, default(Int32));

            // Two unsaved instances are equal only by reference; otherwise equality is by Id
            // alone.
            if (thisIsNew && valIsNew) { return ((object)this) == obj; }
            return Id.Equals(val.Id);
        }
        public static bool operator ==(DefinitionType x, DefinitionType y)
        {
            if (ReferenceEquals(x, y)) { return true; }
            if(((object)x == null) || ((object)y == null))
                return false;
            return x.Equals(y);
        }

        public static bool operator !=(DefinitionType x, DefinitionType y)
       {
           return !(x == y);
       }

		
        					public virtual int DefinitionTypeId { get; protected set; }
		
		
        					public virtual string Name { get; set; }
		
		
        					public virtual bool Deleted { get; set; }
		
		
        					public virtual int SortOrder { get; set; }



        /// <summary>
        /// Returns the soft-deletable repository so callers can toggle IncludeAll.
        /// </summary>
        internal static ISoftDeletableRepository<DefinitionType> GetRepo()
        {
            if (_repo != null)
                return _repo;

            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();

            // Without an assigned _repo, a repository is resolved on each call.
            return ObjectFactory.Instance.Resolve<ISoftDeletableRepository<DefinitionType>>();

        }

		public static DefinitionType Get(object id)
		{
			return ((IRepository<DefinitionType>)GetRepo()).Get(id);
		}
		/// <summary>
		/// Returns the first DefinitionType. If there is more than one element with the expression will an exception be thrown.
        /// <example>
        ///    myEntities = Uc_DefinitionType.Where(e => e.Name == "foo")
        /// </example>
		/// </summary>
		/// <returns>If nothing can be found in the database will null be returned.</returns>
		public static DefinitionType SingleOrDefault(Expression<Func<DefinitionType, bool>> expression)
		{
			return GetRepo().SingleOrDefault(expression);
		}
		/// <summary>
        /// Returns the first DefinitionType. If there are several instances will <c>First</c> return the first instance.
        /// <example>
        ///    myEntities = Uc_DefinitionType.Where(e => e.Name == "foo")
        /// </example>        
		/// </summary>
		/// <returns>If nothing can be found in the database will null be returned.</returns>
		public static DefinitionType FirstOrDefault(Expression<Func<DefinitionType, bool>> expression)
		{
		    var repo = GetRepo();
		    // IncludeAll is switched on only for this query so deleted rows can be found too, then
		    // switched back.
		    repo.IncludeAll = true;
            var res = repo.Select(expression).FirstOrDefault();
		    // If the query throws, IncludeAll stays true on that repository instance.
		    repo.IncludeAll = false;
		    return res;
		}

		public static bool Exists(Expression<Func<DefinitionType, bool>> expression)
		{
		    // Exists and All go through the repository Select, which may hide soft-deleted rows.
		    return All().Any(expression);
		}
		public static IList<DefinitionType> Find(Expression<Func<DefinitionType, bool>> expression)
		{
			return ((IRepository<DefinitionType>)GetRepo()).Select(expression).ToList();
		}
		public static IQueryable<DefinitionType> All() 
		{
			return ((IRepository<DefinitionType>)GetRepo()).Select();
		}

		public virtual void Save()
		{ 
			((IRepository<DefinitionType>)GetRepo()).Save(this);
		}
		public virtual void Delete()
		{
			((IRepository<DefinitionType>)GetRepo()).Delete(this);
		}
        public static void Delete(Expression<Func<DefinitionType, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}

        
        /// <summary>
        /// One-to-many relationship.
        /// </summary>
		public virtual ICollection<Definition> Definitions {get; set;}       

        /// <summary>
        /// One-to-many relationship.
        /// </summary>
		public virtual ICollection<DefinitionTypeDescription> DefinitionTypeDescriptions {get; set;}       

        public virtual Guid Guid { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Returns description based on culture code. If no description is found will and empty one be returned.
        /// </summary>
        /// <param name="cultureCode"></param>
        /// <returns></returns>
        public virtual DefinitionTypeDescription GetDescription(string cultureCode)
        {
            // Culture codes match case-insensitively, so "en-us" finds "en-US"; the first match
            // wins on duplicates.
            return DefinitionTypeDescriptions.FirstOrDefault(x => string.Compare(x.CultureCode, cultureCode, true) == 0) ?? GetNewDescription(cultureCode);
        }
        
        /// <summary>
        /// The fallback is not added to DefinitionTypeDescriptions, so it is kept only if the
        /// caller attaches and saves it.
        /// </summary>
        private DefinitionTypeDescription GetNewDescription(string cultureCode)
        {
            return new DefinitionTypeDescription
            {
                DefinitionType = this,
                CultureCode = cultureCode,
                DisplayName = ""
            };
        }

    }

}
