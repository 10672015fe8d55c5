/*
 * A target entity linked to one campaign item, with separate EnabledForDisplay and EnabledForApply
 * switches. Static methods obtain a repository through GetRepo and forward lookups and bulk
 * deletes, while Save and Delete on an instance persist or remove it. Identity follows TargetId,
 * and unsaved targets are equal only to themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;


namespace ZenvaLix.EntitiesV2
{
    public class Target : IEntity, ZenvaLix.Marketing.Targets.ITarget
    {

        #region Repo definition..

        /// <summary>
        /// Holds the first hash computed and returns it from then on, even after TargetId changes
        /// on save.
        /// </summary>
        private int? _hashCode;
        /// <summary>
        /// GetRepo returns this when it is set; it is static and internal, so every Target call
        /// shares whatever code in this assembly assigns.
        /// </summary>
        internal static IRepository<Target> _repo;

        #endregion
		
        #region Base methods..

        public virtual int Id
        {
            get { return TargetId; }
        }

        //Source: http://www.hibernate.org/109.html (see Recommended Implementation of equals and hashCode)
        public override int GetHashCode()
        {
            // caching
            if (_hashCode.HasValue) return _hashCode.Value;
            // TargetId is hashed as its own int value, so Id 8 gives 8.
            _hashCode = Id.GetHashCode();
            return _hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            Target entity = obj as Target;

            // null or not same type
            if ((object)entity == null) return false;

            //Make sure both IDs not 0, if they are then we can only guarantee reference equality.
            bool zeroIdsOnEntities = Equals(entity.Id, 0) && Equals(Id, 0);
            // Two new targets both have Id 0, so they are equal only if they are the same object;
            // a saved target never equals an unsaved one.
            if (zeroIdsOnEntities)
                return ReferenceEquals(this, obj);

            return Id.Equals(entity.Id);
        }

        public static bool operator ==(Target x, Target y)
        {
            // For performance do an initial reference equality check
            if (ReferenceEquals(x, y)) return true;
            // if either are null return false
            if ((object)x == null || (object)y == null) return false;

            return x.Equals(y);
        }

        public static bool operator !=(Target x, Target y)
        {
            return !(x == y);
        }
        #endregion
		
        #region Properties..

        public virtual int TargetId { get; protected set; }

        public virtual bool EnabledForDisplay { get; set; }

        public virtual bool EnabledForApply { get; set; }

        #endregion
        #region Instance Methods..

        /// <summary>
        /// With _repo unset, each call runs the license check and resolves the repository through
        /// ObjectFactory anew.
        /// </summary>
        internal static IRepository<Target> GetRepo()
        {
            if (_repo != null)
                return _repo;

            LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<IRepository<Target>>();
        }

        public static Target Get(object id)
        {
            return GetRepo().Get(id);
        }


        public static Target SingleOrDefault(System.Linq.Expressions.Expression<System.Func<Target, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static Target FirstOrDefault(System.Linq.Expressions.Expression<System.Func<Target, bool>> expression)
        {
            // Returns the first match of the query, or null when there is none.
            return GetRepo().Select(expression).FirstOrDefault();
        }

        public static bool Exists(System.Linq.Expressions.Expression<System.Func<Target, bool>> expression)
        {
            // Built on All(), so the predicate runs as Any over the repository query.
            return All().Any(expression);
        }

        public static IList<Target> Find(System.Linq.Expressions.Expression<System.Func<Target, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }



        /// <summary>
        /// Gets an IQueryable&lt;Target&gt;.
        /// </summary>
        /// <returns>IQueryable&lt;Target&gt;</returns>
        public static IQueryable<Target> All()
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

        public static void Delete(System.Linq.Expressions.Expression<System.Func<Target, bool>> expression)
        {
            // Hands the predicate to DeleteMany, so every matching target is removed in one call.
            GetRepo().DeleteMany(expression);
        }

        #endregion
		
        #region Relations..

        public virtual CampaignItem CampaignItem { get; set; }

        #endregion

        #region Guid

        /// <summary>
        /// A fresh Guid is assigned when the object is created; setting the property replaces it.
        /// </summary>
        public virtual Guid Guid { get; set; } = Guid.NewGuid();

        #endregion
    }
}
