/*
 * A shipping method's display name, description and delivery text for one CultureCode, stored as a
 * repository-backed entity. Static methods obtain the repository through GetRepo and forward
 * queries, while Save and Delete on an instance persist or remove it. Identity follows
 * ShippingMethodDescriptionId, and unsaved instances are equal only to themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;


namespace ZenvaLix.EntitiesV2
{
    public class ShippingMethodDescription : IEntity
    {

        #region Repo definition..

        /// <summary>
        /// Set on the first GetHashCode call and not recomputed, so a description hashed before
        /// saving keeps the hash of Id 0.
        /// </summary>
        private int? _hashCode;
        /// <summary>
        /// Used by GetRepo whenever it is assigned; being internal and static, it lets code in this
        /// assembly supply one repository for all calls.
        /// </summary>
        internal static IRepository<ShippingMethodDescription> _repo;

        #endregion
		
        #region Base methods..

        public virtual int Id
        {
            get { return ShippingMethodDescriptionId; }
        }

        //Source: http://www.hibernate.org/109.html (see Recommended Implementation of equals and hashCode)
        public override int GetHashCode()
        {
            // caching
            if (_hashCode.HasValue) return _hashCode.Value;
            // Id is ShippingMethodDescriptionId, and an int hashes to its own value, so Id 3 gives
            // 3.
            _hashCode = Id.GetHashCode();
            return _hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            ShippingMethodDescription entity = obj as ShippingMethodDescription;

            // null or not same type
            if ((object)entity == null) return false;

            //Make sure both IDs not 0, if they are then we can only guarantee reference equality.
            bool zeroIdsOnEntities = Equals(entity.Id, 0) && Equals(Id, 0);
            // Two unsaved descriptions both report Id 0, so equality falls back to the same
            // reference; Id 0 against Id 5 compares the ids below and gives false.
            if (zeroIdsOnEntities)
                return ReferenceEquals(this, obj);

            return Id.Equals(entity.Id);
        }

        public static bool operator ==(ShippingMethodDescription x, ShippingMethodDescription y)
        {
            // For performance do an initial reference equality check
            if (ReferenceEquals(x, y)) return true;
            // if either are null return false
            if ((object)x == null || (object)y == null) return false;

            // Both are non-null here, so Id-based Equals decides; two nulls already returned true
            // at the reference check.
            return x.Equals(y);
        }

        public static bool operator !=(ShippingMethodDescription x, ShippingMethodDescription y)
        {
            return !(x == y);
        }
        #endregion
		
        #region Properties..

        public virtual int ShippingMethodDescriptionId { get; protected set; }

        public virtual string DisplayName { get; set; }

        public virtual string Description { get; set; }

        public virtual string DeliveryText { get; set; }
        public virtual string CultureCode { get; set; }

        #endregion
        #region Instance Methods..

        /// <summary>
        /// While _repo is null, every call checks the license and resolves the repository again;
        /// the resolved instance is not kept.
        /// </summary>
        internal static IRepository<ShippingMethodDescription> GetRepo()
        {
            if (_repo != null)
                return _repo;

            LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<IRepository<ShippingMethodDescription>>();
        }

        public static ShippingMethodDescription Get(object id)
        {
            return GetRepo().Get(id);
        }


        public static ShippingMethodDescription SingleOrDefault(System.Linq.Expressions.Expression<System.Func<ShippingMethodDescription, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static ShippingMethodDescription FirstOrDefault(System.Linq.Expressions.Expression<System.Func<ShippingMethodDescription, bool>> expression)
        {
            // A plain query with no IncludeAll toggling; it returns null when nothing matches.
            return GetRepo().Select(expression).FirstOrDefault();
        }

        public static bool Exists(System.Linq.Expressions.Expression<System.Func<ShippingMethodDescription, bool>> expression)
        {
            // Runs Any over All(), so the predicate is applied to the repository query instead of
            // a loaded list.
            return All().Any(expression);
        }

        public static IList<ShippingMethodDescription> Find(System.Linq.Expressions.Expression<System.Func<ShippingMethodDescription, bool>> expression)
        {
            // ToList runs the query at once, so the list is a snapshot taken at call time.
            return GetRepo().Select(expression).ToList();
        }



        /// <summary>
        /// Gets an IQueryable&lt;ShippingMethodDescription&gt;.
        /// </summary>
        /// <returns>IQueryable&lt;ShippingMethodDescription&gt;</returns>
        public static IQueryable<ShippingMethodDescription> All()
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

        public static void Delete(System.Linq.Expressions.Expression<System.Func<ShippingMethodDescription, bool>> expression)
        {
            // Removes every description that matches the predicate in one repository call.
            GetRepo().DeleteMany(expression);
        }

        #endregion
		
        #region Relations..

        public virtual ShippingMethod ShippingMethod { get; set; }

        #endregion
        #region Guid

        /// <summary>
        /// Each new instance starts with a fresh Guid, which a later assignment replaces.
        /// </summary>
        public virtual Guid Guid { get; set; } = Guid.NewGuid();

        #endregion
    }
}
