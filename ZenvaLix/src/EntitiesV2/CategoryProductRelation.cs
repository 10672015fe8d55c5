/*
 * Active-record link entity that places a Product in a Category with a SortOrder. It implements
 * ISortable, and through INamedEntity it exposes a Name built from the product. All data access
 * goes through GetRepo, which uses an injected _repo when set and otherwise runs the license check
 * and resolves a repository from the object factory. Equality and hashing follow Id, and unsaved
 * relations with Id 0 compare by reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Runtime;

namespace ZenvaLix.EntitiesV2
{
	public class CategoryProductRelation : IEntity, ISortable, INamedEntity
    {
        [System.NonSerializedAttribute()]
        internal static IRepository<CategoryProductRelation> _repo = null;

        public virtual int Id
        {
            get
            {
                return CategoryProductRelationId;
            }
        }

        private int? _hashCode;

        /// <summary>
        /// Computed once and stored, so later Id changes do not alter the hash.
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
            CategoryProductRelation itemCastedToCategoryProductRelation = obj as CategoryProductRelation;
            if (((object)itemCastedToCategoryProductRelation == null))
            {
                return false;
            }
            // Two Id-0 relations compare by reference, because this == obj has an object operand
            // and so binds to reference equality. Relations with Id 3 and 3 are equal regardless
            // of their Category or Product.
            if ((object.Equals(itemCastedToCategoryProductRelation.Id, 0) 
                        && object.Equals(this.Id, 0)))
            {
                return (this == obj);
            }
            return this.Id.Equals(itemCastedToCategoryProductRelation.Id);
        }

        public static bool operator ==(CategoryProductRelation x, CategoryProductRelation y)
        {
            if (System.Object.ReferenceEquals(x, y))
            {
                return true;
            }
            // Only reached when the references differ, so a single null side gives false.
            if (((((object)x == null) 
                        || ((object)y == null))))
            {
                return false;
            }
            return x.Equals(y);
        }

        public static bool operator !=(CategoryProductRelation x, CategoryProductRelation y)
        {
            return (!(x == y));
        }
        
        #region Simple Properties
        
        public virtual int CategoryProductRelationId { get; protected set; }
        
        public virtual int SortOrder { get; set; }
        
        #endregion

        internal static IRepository<CategoryProductRelation> GetRepo()
        {
            if (_repo != null)
            {
                return _repo;
                
            }
            // The license check runs first, so if it throws, no repository is resolved or
            // returned.
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
           return Infrastructure.ObjectFactory.Instance.Resolve<IRepository<CategoryProductRelation>>();
        }
        
        public static CategoryProductRelation Get(object id)
        {
            return GetRepo().Get(id);
            
        }
        
        public static CategoryProductRelation SingleOrDefault(System.Linq.Expressions.Expression<Func<CategoryProductRelation, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
            
        }
        
        public static CategoryProductRelation FirstOrDefault(System.Linq.Expressions.Expression<Func<CategoryProductRelation, bool>> expression)
        {
            return GetRepo().Select(expression).FirstOrDefault();
            
        }
        
        public static bool Exists(System.Linq.Expressions.Expression<Func<CategoryProductRelation, bool>> expression)
        {
            // The predicate is applied with Any over the queryable from All.
            return All().Any(expression);
            
        }
        
        public static IList<CategoryProductRelation> Find(System.Linq.Expressions.Expression<Func<CategoryProductRelation, bool>> expression)
        {
            // Executes the filtered query and copies the matches into a list.
            return GetRepo().Select(expression).ToList();
            
        }
        
        public static System.Linq.IQueryable<CategoryProductRelation> All()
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
        
        public static void Delete(System.Linq.Expressions.Expression<Func<CategoryProductRelation, bool>> expression)
        {
            GetRepo().DeleteMany(expression); 
        }
        
        #region Relationships
        
        public virtual Category Category { get; set; }
        
        public virtual Product Product { get; set; }

		/// <summary>
		/// Name is read from the linked Product and written back to it, so Product must be set for
		/// either accessor.
		/// </summary>
		public virtual string Name
		{
            // Joins Sku and Name with a space: Sku "A100" and Name "Chair" give "A100 Chair".
            get { return string.Format("{0} {1}", Product.Sku, Product.Name); }
			// Only the product's Name is written. After setting "Desk", the getter returns "A100
			// Desk", not just the assigned value, and the change lands on the shared Product
			// object.
			set { Product.Name = value; }
		}
        #endregion

        /// <summary>
        /// Every new instance receives its own Guid from this initializer.
        /// </summary>
        public virtual Guid Guid { get; set; } = Guid.NewGuid();
    }
}
