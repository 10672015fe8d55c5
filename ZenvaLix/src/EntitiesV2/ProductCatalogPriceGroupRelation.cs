/*
 * ProductCatalogPriceGroupRelation is a persisted entity with only an id and a SortOrder. It uses
 * the same static repository helpers and id-based equality as the other entities. It implements
 * plain IEntity and resolves an IRepository rather than a soft-deletable one, so it has no Deleted
 * flag. Its Delete calls go directly to that repository's Delete and DeleteMany.
 */
namespace ZenvaLix.EntitiesV2{
    using System;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Collections.Generic;
    
    
    public class ProductCatalogPriceGroupRelation : IEntity
    {
        #region Unused

        public virtual System.Guid Guid { get; set; } = System.Guid.NewGuid();

        #endregion

        #region IEntity
        public virtual int Id { get { return ProductCatalogPriceGroupRelationId; } }

        public override int GetHashCode()
        {
            if (!_hashCode.HasValue)
            {
                // The hash is computed once from the current Id and reused afterwards, even after
                // the Id changes on save.
                _hashCode = Id.GetHashCode();
            }
            return _hashCode.Value;
        } private int? _hashCode;

        public override bool Equals(object obj)
        {
            var other = obj as ProductCatalogPriceGroupRelation;

            if (other == null) return false;

            // When both ids are 0 (unsaved), equality falls back to reference identity; otherwise
            // ids are compared.
            var idsAreNotSet = object.Equals(other.Id, 0) && object.Equals(this.Id, 0);
            
            if(idsAreNotSet)
            {
                return object.ReferenceEquals(this, obj);
            }

            return this.Id.Equals(other.Id);
        }

        public static bool operator ==(ProductCatalogPriceGroupRelation x, ProductCatalogPriceGroupRelation y)
        {
            if (object.ReferenceEquals(x, y))
                return true;

            // The first test already handles both arguments being null, so reaching here with one
            // null means they differ.
            if (((object)x == null) || ((object)y == null))
                return false;

            return x.Equals(y);
        }

        public static bool operator !=(ProductCatalogPriceGroupRelation x, ProductCatalogPriceGroupRelation y)
        {
            return !(x == y);
        }
        #endregion

        
        #region EntitiesCollumns
        
        public virtual int ProductCatalogPriceGroupRelationId { get; protected set; }
        public virtual int SortOrder { get; set; }

        #endregion

        #region Repo
        internal static IRepository<ProductCatalogPriceGroupRelation> _repo;

        /// <summary>
        /// A preset _repo skips both the license check and the resolve. Without one, both run on
        /// every call.
        /// </summary>
        internal static IRepository<ProductCatalogPriceGroupRelation> GetRepo(){
            if(_repo != null)
                return _repo;
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            var repo =  ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<IRepository<ProductCatalogPriceGroupRelation>>();
            return repo;
        }

        #endregion

        #region Methods
        #region Get

        public static ProductCatalogPriceGroupRelation Get(object id){
            var repo = GetRepo();
            return repo.Get(id);
        }

        #endregion

        #region Get - FilterExpression

        public static ProductCatalogPriceGroupRelation SingleOrDefault(Expression<Func<ProductCatalogPriceGroupRelation, bool>> expression){
            var repo = GetRepo();
            return repo.SingleOrDefault(expression);
        }

        public static ProductCatalogPriceGroupRelation FirstOrDefault(Expression<Func<ProductCatalogPriceGroupRelation, bool>> expression){
            var repo = GetRepo();
            
            // Unlike the soft-deletable entities, no IncludeAll flag is set around this query.
            return repo.Select(expression).FirstOrDefault();
        }

        public static bool Exists(Expression<Func<ProductCatalogPriceGroupRelation, bool>> expression){
            // Any is composed onto the IQueryable from All instead of running over a loaded list.
            return All().Any(expression);
        }


        #endregion

        #region Find

        public static IList<ProductCatalogPriceGroupRelation> Find(System.Linq.Expressions.Expression<System.Func<ProductCatalogPriceGroupRelation, bool>> expression){
            var repo = GetRepo();

            
            // ToList runs the query immediately and returns the matching relations as a list.
            return repo.Select(expression).ToList();
        }

        #endregion


        #region All
        public static IQueryable<ProductCatalogPriceGroupRelation> All()
        {
            var repo = GetRepo();
            return repo.Select();
        }
        #endregion

        #region Save
        public virtual void Save(){
                GetRepo().Save(this);
        }
        #endregion
        #region Delete
        public virtual void Delete(){
            GetRepo().Delete(this);
        }
        public static void Delete(System.Linq.Expressions.Expression<System.Func<ProductCatalogPriceGroupRelation, bool>> expression)
        {
            // The predicate itself is passed to the repository, which decides how the matching
            // rows are removed.
            GetRepo().DeleteMany(expression);
        }
        #endregion
        #endregion
    }
}
