/*
 * Decides whether a marketing target bound to a comma-separated list of category GUIDs applies,
 * either to a targeting context's categories or to an order line's SKU, and stores such targets
 * through a repository. The order-line check builds a set of SKUs from category-product relations
 * on its first call and keeps that set in a per-instance field, so later calls are only set
 * lookups. Identity follows the database key, and the static query and save helpers all reach
 * storage through GetRepo.
 */
namespace ZenvaLix.EntitiesV2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Extensions;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Marketing;
    using ZenvaLix.Marketing.Targets;


    public class CategoryTarget : Target, IEntity, IDisplayTarget, IOrderLineTarget, IOrderLineQualifier
    {
        /// <summary>
        /// Holds the first hash computed and keeps it even if Id later changes, for example from 0
        /// to a stored key.
        /// </summary>
        Int32? _hashCode;
        /// <summary>
        /// SKUs of products in the target's non-deleted categories; null until the first order-line
        /// check fills it, and not rebuilt afterwards, even if CategoryGuids changes.
        /// </summary>
        private HashSet<string> _containingSkus;
        #region Extended Properties
        public virtual bool IsSatisfiedBy(TargetingContext targetingContext)
        {
			if (this.CategoryGuids == null)
			{
				return false;
			}

			// Every entry must parse as a Guid or the constructor throws; the sequence is lazy, so
			// it is parsed again while Any tests each context category. Unlike the order-line
			// check, deleted categories are not filtered out here.
			var guids = this.CategoryGuids.Split(',').Select(x => new Guid(x));

			return targetingContext.Categories.Any(x => guids.Contains(x.Guid));
        }

        public virtual bool IsSatisfiedBy(OrderLine orderLine)
        {
			if (this.CategoryGuids == null)
			{
				return false;
			}

			//Let's see if the product found with the current SKU is in the category 
			//Using a new HashSet rather than a lazy-load, because this Target will not be serialized
			if(_containingSkus == null)
			{
				var guids = this.CategoryGuids.Split(',').Select(x => new Guid(x));
				_containingSkus = new HashSet<string>();
				// ToList runs the query once; a product in two listed categories yields its SKU
				// twice, and the set keeps one copy.
				var allSkus = CategoryProductRelation.All().Where(x => guids.Contains(x.Category.Guid) && !x.Category.Deleted).Select(x => x.Product.Sku).ToList();
				foreach(var s in allSkus){
					_containingSkus.Add(s);
				}
			}

			// Uses the HashSet's default comparer, so SKU matching is case-sensitive.
			return _containingSkus.Contains(orderLine.Sku);
        }


        #endregion

        #region Primitive Properties
        
        public virtual Int32 CategoryTargetId { get; protected set; }
        
        public virtual Int32 Id
        {
            get { return CategoryTargetId; }
        }

        public virtual Guid Guid
        {
            get;
            set;
        } = Guid.NewGuid();

        public virtual String Name { get; set; }
        
        public virtual String CategoryGuids { get; set; }

        public override int GetHashCode()
        {
            if (!_hashCode.HasValue) {
			    _hashCode = Id.GetHashCode();
		    }
		    return _hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            CategoryTarget other = obj as CategoryTarget;

            if (other == null)
                return false;
            
            // Both keys are 0 while neither entity is stored; obj is typed object, so == here
            // compares references and two new instances stay unequal.
            if (object.Equals(other.Id, 0) && object.Equals(this.Id, 0))
                return (this == obj);

            return this.Id.Equals(other.Id);
        }

		public static bool operator == (CategoryTarget x, CategoryTarget y) {
			if (object.ReferenceEquals(x, y))
				return true;

			if ((object)x == null || (object)y == null)
				return false;

            return x.Equals(y);
        }

		public static bool operator != (CategoryTarget x, CategoryTarget y){
            return (!(x == y));
        }




        #endregion

        internal static IRepository<CategoryTarget> _repo;
        internal static IRepository<CategoryTarget> GetRepo()
        {
            // A repository placed in _repo is returned directly; otherwise each call authenticates
            // the license and resolves an instance from ObjectFactory without storing it.
            if(_repo != null)
                return _repo;

			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<IRepository<CategoryTarget>>();
        }

        public static CategoryTarget Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static CategoryTarget SingleOrDefault(Expression<Func<CategoryTarget, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static CategoryTarget FirstOrDefault(Expression<Func<CategoryTarget, bool>> expression)
        {
			return GetRepo().Select(expression).FirstOrDefault();
        }

		public static bool Exists(Expression<Func<CategoryTarget, bool>> expression)
		{
			// Applies the predicate to the full queryable, so how it runs depends on the
			// repository's query provider.
			return All().Any(expression);
		}

        public static IList<CategoryTarget> Find(Expression<Func<CategoryTarget, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }

		public static IQueryable<CategoryTarget> All()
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

        public static void Delete(Expression<Func<CategoryTarget, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }
    }
}
