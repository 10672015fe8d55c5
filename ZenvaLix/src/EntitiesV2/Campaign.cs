/*
 * A campaign entity that is also its own data access: static methods such as Get, Find, All and
 * Delete obtain a repository through GetRepo and forward the call, while Save and Delete on an
 * instance persist or remove it. Identity follows CampaignId, and unsaved instances with Id 0 are
 * equal only to themselves. A campaign holds lists of campaign items and product catalog groups.
 * It counts as active only when it is enabled and the current time falls inside its StartsOn to
 * EndsOn window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;


namespace ZenvaLix.EntitiesV2
{
    public class Campaign : IEntity, IAuditCreatedEntity, IAuditModifiedEntity, ISortable, ISoftDeletableEntity, INamedEntity
    {

        #region Repo definition..

        /// <summary>
        /// Filled on the first GetHashCode call and kept afterwards, even if the Id changes: a
        /// campaign hashed while unsaved at Id 0 keeps that hash after it is saved as Id 12, so it
        /// can still be found in a hash set it was added to earlier.
        /// </summary>
        private int? _hashCode;
        /// <summary>
        /// GetRepo returns this when it is assigned; because it is internal and static, code in
        /// this assembly can set one repository for every Campaign call.
        /// </summary>
        internal static ISoftDeletableRepository<Campaign> _repo;

        #endregion
		
        #region Base methods..

        public virtual int Id
        {
            get { return CampaignId; }
        }

        //Source: http://www.hibernate.org/109.html (see Recommended Implementation of equals and hashCode)
        public override int GetHashCode()
        {
            // caching
            if (_hashCode.HasValue) return _hashCode.Value;
            // Id is CampaignId, and an int hashes to itself, so Id 42 gives 42.
            _hashCode = Id.GetHashCode();
            return _hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            Campaign entity = obj as Campaign;

            // null or not same type
            if ((object)entity == null) return false;

            //Make sure both IDs not 0, if they are then we can only guarantee reference equality.
            bool zeroIdsOnEntities = Equals(entity.Id, 0) && Equals(Id, 0);
            // Two new campaigns both have Id 0 and would otherwise compare equal, so they fall
            // back to reference identity; when only one Id is 0, e.g. 0 against 7, the comparison
            // below returns false.
            if (zeroIdsOnEntities)
                return ReferenceEquals(this, obj);

            return Id.Equals(entity.Id);
        }

        public static bool operator ==(Campaign x, Campaign y)
        {
            // For performance do an initial reference equality check
            if (ReferenceEquals(x, y)) return true;
            // if either are null return false
            if ((object)x == null || (object)y == null) return false;

            return x.Equals(y);
        }

        public static bool operator !=(Campaign x, Campaign y)
        {
            return !(x == y);
        }
        #endregion
		
        #region Properties..

        public virtual int CampaignId { get; protected set; }

        public virtual string Name { get; set; }

        public virtual DateTime StartsOn { get; set; }

        public virtual DateTime EndsOn { get; set; }

        public virtual bool Enabled { get; set; }

        public virtual int? Priority { get; set; }

        public virtual bool Deleted { get; set; }

        public virtual string CreatedBy { get; set; }

        public virtual string ModifiedBy { get; set; }

        public virtual DateTime CreatedOn { get; set; }

        public virtual DateTime ModifiedOn { get; set; }

        #endregion
        #region Instance Methods..

        /// <summary>
        /// When _repo is unset, each call runs the license check and resolves the repository
        /// through ObjectFactory; the result is not stored in _repo, so this repeats for every
        /// static call and every Save or Delete.
        /// </summary>
        internal static ISoftDeletableRepository<Campaign> GetRepo()
        {
            if (_repo != null)
                return _repo;

            LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<ISoftDeletableRepository<Campaign>>();
        }

        public static Campaign Get(object id)
        {
            return GetRepo().Get(id);
        }


        public static Campaign SingleOrDefault(System.Linq.Expressions.Expression<System.Func<Campaign, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static Campaign FirstOrDefault(System.Linq.Expressions.Expression<System.Func<Campaign, bool>> expression)
        {
            var repo = GetRepo();
            // IncludeAll is switched on for this one query and then set back to false, so later
            // Select calls on the same repository run with it off; SingleOrDefault and Find do not
            // touch it.
            repo.IncludeAll = true;
            var result = repo.Select(expression).FirstOrDefault();
            repo.IncludeAll = false;
            return result;
        }

        public static bool Exists(System.Linq.Expressions.Expression<System.Func<Campaign, bool>> expression)
        {
            // Built on All(), so the predicate runs as Any over the repository query instead of
            // over a loaded list.
            return All().Any(expression);
        }

        public static IList<Campaign> Find(System.Linq.Expressions.Expression<System.Func<Campaign, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }



        /// <summary>
        /// Gets an IQueryable&lt;Campaign&gt;.
        /// </summary>
        /// <returns>IQueryable&lt;Campaign&gt;</returns>
        public static IQueryable<Campaign> All()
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

        public static void Delete(System.Linq.Expressions.Expression<System.Func<Campaign, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }

        #endregion
		
        #region Relations..

        private ICollection<ProductCatalogGroup> _productCatalogGroups = new List<ProductCatalogGroup>();
        public virtual ICollection<ProductCatalogGroup> ProductCatalogGroups
        {
            get { return _productCatalogGroups; }
            set { _productCatalogGroups = value; }
        }

        private ICollection<CampaignItem> _campaignItems = new List<CampaignItem>();
        public virtual ICollection<CampaignItem> CampaignItems
        {
            get { return _campaignItems; }
            set { _campaignItems = value; }
        }
        #endregion
        #region Helper methods..

        public virtual void AddCampaignItem(CampaignItem campaignItem)
        {
            // Sets the back-reference before adding, so the item points at this campaign before
            // either one is saved.
            campaignItem.Campaign = this;
            this.CampaignItems.Add(campaignItem);
        }

        public virtual bool IsWithinTimeRange()
        {
            var startsOn = System.DateTime.Compare(StartsOn, DateTime.Now) < 0;
            var endsOn = System.DateTime.Compare(EndsOn, DateTime.Now) < 0;

            // A result of Compare below 0 means strictly earlier than now. With StartsOn yesterday
            // and EndsOn tomorrow this gives true && !false, which is true. A StartsOn equal to
            // now is not yet in range, while an EndsOn equal to now still is, because Compare
            // returns 0 there.
            return startsOn && !endsOn;
        }

        public virtual bool IsActive()
        {
            return IsWithinTimeRange() && Enabled;
        }
        #endregion
        #region ISortable Members

        public virtual int SortOrder
        {
            // A null Priority reads as 0; assigning SortOrder writes Priority, so after that it is
            // set.
            get { return Priority ?? 0; }
            set { Priority = value; }
        }

        #endregion

        #region INamedEntity Members

        /// <summary>
        /// Each new instance gets a fresh Guid; any later assignment replaces it.
        /// </summary>
        public virtual Guid Guid { get; set; } = Guid.NewGuid();

        #endregion
    }
}
