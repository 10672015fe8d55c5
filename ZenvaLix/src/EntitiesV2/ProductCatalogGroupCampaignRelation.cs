/*
 * Entity pairing a product catalog group with a campaign, whose static helpers and instance
 * methods all reach storage through the repository returned by GetRepo. Queries are built as
 * expressions and handed to the repository's Select, then materialized with LINQ; writes go
 * through Save, Delete or DeleteMany.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.EntitiesV2
{
	public class ProductCatalogGroupCampaignRelation : IEntity
	{
        /// <summary>
        /// When assigned, this repository is returned directly and the license check and factory
        /// lookup are skipped.
        /// </summary>
        internal static IRepository<ProductCatalogGroupCampaignRelation> _repo;
        
        internal static IRepository<ProductCatalogGroupCampaignRelation> GetRepo()
        {
            
            if (_repo != null)
            {
                return _repo;
            }

            // The license check runs before the factory lookup on every call made while _repo is
            // null.
            global::ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            // The resolved repository is returned but not stored in _repo, so later calls resolve
            // it again.
            IRepository<ProductCatalogGroupCampaignRelation> repo = ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<IRepository<ProductCatalogGroupCampaignRelation>>();
            return repo;
        }

        public static ProductCatalogGroupCampaignRelation Get(object id)
        {
            IRepository<ProductCatalogGroupCampaignRelation> val = GetRepo();            
            return val.Get(id);
        }

        public static ProductCatalogGroupCampaignRelation SingleOrDefault(System.Linq.Expressions.Expression<System.Func<ProductCatalogGroupCampaignRelation, bool>> expression)
        {
            IRepository<ProductCatalogGroupCampaignRelation> val = GetRepo();
            return val.SingleOrDefault(expression);
        }

        public static ProductCatalogGroupCampaignRelation FirstOrDefault(System.Linq.Expressions.Expression<System.Func<ProductCatalogGroupCampaignRelation, bool>> expression)
        {
            IRepository<ProductCatalogGroupCampaignRelation> val = GetRepo();
            
            // The predicate is applied by the repository's query, and FirstOrDefault yields null
            // when nothing matches.
            IQueryable<ProductCatalogGroupCampaignRelation> select = val.Select(expression);

            return select.FirstOrDefault();
        }

        public static bool Exists(System.Linq.Expressions.Expression<System.Func<ProductCatalogGroupCampaignRelation, bool>> expression)
        {
            // Goes through All(), so the predicate is combined with the repository's unfiltered
            // query rather than its filtered Select.
            return Queryable.Any(ProductCatalogGroupCampaignRelation.All(), expression);
        }

        public static IList<ProductCatalogGroupCampaignRelation> Find(System.Linq.Expressions.Expression<System.Func<ProductCatalogGroupCampaignRelation, bool>> expression)
        {
            IRepository<ProductCatalogGroupCampaignRelation> val = GetRepo();
            
            IQueryable<ProductCatalogGroupCampaignRelation> select = val.Select(expression);

            // ToList runs the query at once, so the returned list does not change with later
            // writes.
            IList<ProductCatalogGroupCampaignRelation> list = select.ToList<ProductCatalogGroupCampaignRelation>();

            return list;
        }

        public static IQueryable<ProductCatalogGroupCampaignRelation> All()
        {
            return GetRepo().Select();
        }
		#region Constructors

		#endregion

		#region Properties


        
		/// <summary>
		/// Id equals ProductCatalogGroupId, so a relation with group 5 and campaign 9 has Id 5, the
		/// same as any other relation for group 5.
		/// </summary>
		public virtual int Id
		{
            get {  return ProductCatalogGroupId; }
		}

		public virtual int ProductCatalogGroupId { get; protected set; } 

		public virtual int CampaignId { get; protected set; } 

        #endregion

		#region Methods

        /// <summary>
        /// Saves this instance.
        /// 
        /// </summary>
        public virtual void Save()
        {
            IRepository<ProductCatalogGroupCampaignRelation> val = GetRepo();            
            val.Save(this);
        }

        /// <summary>
        /// Deletes this instance.
        /// 
        /// </summary>
        public virtual void Delete()
        {
            IRepository<ProductCatalogGroupCampaignRelation> val = GetRepo();
            val.Delete(this);
        }

        public static void Delete(System.Linq.Expressions.Expression<System.Func<ProductCatalogGroupCampaignRelation, bool>> expression)
        {
            IRepository<ProductCatalogGroupCampaignRelation> val = GetRepo();
            // Removes every relation that matches the predicate in one repository call, not one
            // Delete per instance.
            val.DeleteMany(expression);
        }
		
		#endregion
	}
}
