/*
 * Active-record entity holding a category's localized display name, description and culture code,
 * plus a RenderAsContent flag and a link to its Category. The static query helpers and the
 * instance Save and Delete share one path, GetRepo. GetRepo returns an injected _repo if present,
 * or else runs the license check and resolves a repository from the object factory. Equality and
 * hashing are keyed on Id, and instances still at Id 0 are equal only to themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.EntitiesV2
{
	public class CategoryDescription : IEntity
	{
        [System.NonSerializedAttribute()]
        internal static IRepository<CategoryDescription> _repo = null;

        public virtual int Id
        {
            get
            {
                return CategoryDescriptionId;
            }
        }

        private int? _hashCode;

        /// <summary>
        /// The first computed hash is kept, so the hash stays tied to the Id the entity had when
        /// first hashed.
        /// </summary>
        public override int GetHashCode()
        {
            if (!this._hashCode.HasValue)
            {
                this._hashCode = this.Id.GetHashCode();
            }
            return this._hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            CategoryDescription itemCastedToCategoryDescription = obj as CategoryDescription;
            if (((object)itemCastedToCategoryDescription == null))
            {
                return false;
            }
            // For two Id-0 instances the result is reference identity, since this == obj with an
            // object operand does not use the overloaded operator. For example, two new
            // descriptions for the same culture are still unequal.
            if ((object.Equals(itemCastedToCategoryDescription.Id, 0) 
                        && object.Equals(this.Id, 0)))
            {
                return (this == obj);
            }
            return this.Id.Equals(itemCastedToCategoryDescription.Id);
        }

        public static bool operator ==(CategoryDescription x, CategoryDescription y)
        {
            if (System.Object.ReferenceEquals(x, y))
            {
                return true;
            }
            // A null on just one side makes the result false; two nulls were already treated as
            // equal by the reference check.
            if (((((object)x == null) 
                        || ((object)y == null))))
            {
                return false;
            }
            return x.Equals(y);
        }

        public static bool operator !=(CategoryDescription x, CategoryDescription y)
        {
            return (!(x == y));
        }
        
        #region Simple Properties
        
        public virtual int CategoryDescriptionId { get; protected set; }
        
        public virtual string DisplayName { get; set; }
        
        public virtual string Description { get; set; }
        
        public virtual string CultureCode { get; set; }
        
        public virtual bool RenderAsContent { get; set; }
        
        #endregion

        internal static IRepository<CategoryDescription> GetRepo()
        {
            if (_repo != null)
            {
                return _repo;
                
            }
            // The license check comes before resolution, so if it throws, no repository is
            // returned.
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
           return Infrastructure.ObjectFactory.Instance.Resolve<IRepository<CategoryDescription>>();
        }
        
        public static CategoryDescription Get(object id)
        {
            return GetRepo().Get(id);
            
        }
        
        public static CategoryDescription SingleOrDefault(System.Linq.Expressions.Expression<Func<CategoryDescription, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
            
        }
        
        public static CategoryDescription FirstOrDefault(System.Linq.Expressions.Expression<Func<CategoryDescription, bool>> expression)
        {
            // Yields the first entity matching the filter, or null if none does.
            return GetRepo().Select(expression).FirstOrDefault();
            
        }
        
        public static bool Exists(System.Linq.Expressions.Expression<Func<CategoryDescription, bool>> expression)
        {
            // Runs Any on the queryable from All, passing the predicate along.
            return All().Any(expression);
            
        }
        
        public static IList<CategoryDescription> Find(System.Linq.Expressions.Expression<Func<CategoryDescription, bool>> expression)
        {
            // Materializes every match into a list immediately.
            return GetRepo().Select(expression).ToList();
            
        }
        
        public static System.Linq.IQueryable<CategoryDescription> All()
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
        
        public static void Delete(System.Linq.Expressions.Expression<Func<CategoryDescription, bool>> expression)
        {
            GetRepo().DeleteMany(expression); 
        }
        
        #region Relationships
        
        public virtual Category Category { get; set; }
        #endregion
		
		/// <summary>
		/// Marked Required for data-annotation validation, and new instances get a fresh Guid from
		/// the initializer.
		/// </summary>
		[System.ComponentModel.DataAnnotations.Required]
	    public virtual Guid Guid { get; set; } = Guid.NewGuid();
	}
}
