/*
 * Active-record link entity relating a Product to a RelatedProduct under a ProductRelationType. It
 * has no fields of its own beyond its key and Guid. Static queries and the instance Save and
 * Delete all route through GetRepo, which uses an injected _repo when set and otherwise runs the
 * license check and resolves a repository from the object factory. Equality and hashing follow Id,
 * with unsaved relations (Id 0) compared by reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.EntitiesV2
{
	public class ProductRelation : ZenvaLix.EntitiesV2.IEntity
	{
        /// <summary>
        /// Within this class _repo is only read, so while it is null every GetRepo call repeats the
        /// license check and factory resolution.
        /// </summary>
        [System.NonSerializedAttribute()]
        internal static IRepository<ProductRelation> _repo = null;

        public virtual int Id
        {
            get
            {
                return ProductRelationId;
            }
        }

        private int? _hashCode;

        /// <summary>
        /// The hash is taken from Id on first use and then reused, even if Id changes.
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
            ProductRelation itemCastedToProductRelation = obj as ProductRelation;
            if (((object)itemCastedToProductRelation == null))
            {
                return false;
            }
            // Both Ids 0 means comparison by reference, because this == obj with an object operand
            // is reference equality. Two new relations between the same pair of products are
            // therefore unequal until they have Ids.
            if ((object.Equals(itemCastedToProductRelation.Id, 0) 
                        && object.Equals(this.Id, 0)))
            {
                return (this == obj);
            }
            return this.Id.Equals(itemCastedToProductRelation.Id);
        }

        public static bool operator ==(ProductRelation x, ProductRelation y)
        {
            if (System.Object.ReferenceEquals(x, y))
            {
                return true;
            }
            // Only distinct references reach here, so a null on one side returns false.
            if (((((object)x == null) 
                        || ((object)y == null))))
            {
                return false;
            }
            return x.Equals(y);
        }

        public static bool operator !=(ProductRelation x, ProductRelation y)
        {
            return (!(x == y));
        }
        
        #region Simple Properties
        
        public virtual int ProductRelationId { get; protected set; }
        
        #endregion

        internal static IRepository<ProductRelation> GetRepo()
        {
            if (_repo != null)
            {
                return _repo;
                
            }
            // The license check must pass before the repository is resolved; if it throws, no
            // repository is returned.
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
           return Infrastructure.ObjectFactory.Instance.Resolve<IRepository<ProductRelation>>();
        }
        
        public static ProductRelation Get(object id)
        {
            return GetRepo().Get(id);
            
        }
        
        public static ProductRelation SingleOrDefault(System.Linq.Expressions.Expression<Func<ProductRelation, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
            
        }
        
        public static ProductRelation FirstOrDefault(System.Linq.Expressions.Expression<Func<ProductRelation, bool>> expression)
        {
            // Yields the first matching relation, or null if no relation matches.
            return GetRepo().Select(expression).FirstOrDefault();
            
        }
        
        public static bool Exists(System.Linq.Expressions.Expression<Func<ProductRelation, bool>> expression)
        {
            // Evaluates Any with the predicate over the queryable from All.
            return All().Any(expression);
            
        }
        
        public static IList<ProductRelation> Find(System.Linq.Expressions.Expression<Func<ProductRelation, bool>> expression)
        {
            // Copies the matches into a list immediately rather than returning a deferred query.
            return GetRepo().Select(expression).ToList();
            
        }
        
        public static System.Linq.IQueryable<ProductRelation> All()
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
        
        public static void Delete(System.Linq.Expressions.Expression<Func<ProductRelation, bool>> expression)
        {
            GetRepo().DeleteMany(expression); 
        }
        
        #region Relationships
        
        public virtual Product Product { get; set; }
        
        /// <summary>
        /// The second product in the relation, held separately from Product, so swapping the two
        /// gives a different relation record.
        /// </summary>
        public virtual Product RelatedProduct { get; set; }

        public virtual ProductRelationType ProductRelationType { get; set; }
        #endregion

        /// <summary>
        /// Each new instance gets its own Guid from this initializer.
        /// </summary>
        public virtual Guid Guid { get; set; } = Guid.NewGuid();
	}
}
