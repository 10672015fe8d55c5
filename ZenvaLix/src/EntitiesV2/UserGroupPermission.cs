/*
 * Persisted permission entity with Id-based equality and static repository helpers. Id mirrors
 * PermissionId. Equals, GetHashCode and the operators compare by that Id, and an unsaved instance
 * (Id 0) is equal only to itself. Every query, save and delete goes through GetRepo, which uses a
 * preassigned _repo or else checks the license and resolves a repository from the container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix.Transactions;
using IoC = ZenvaLix.Infrastructure.ObjectFactory;


namespace ZenvaLix.EntitiesV2
{
    /// <summary>Encapsulates a UserGroupPermission.</summary>		
    public class UserGroupPermission : IEntity
    {

        private int? _hashCode;

        public virtual int Id
        {
            get
            {
                return PermissionId;
            }
        }

        public override int GetHashCode()
        {
            // The hash is computed once, so a permission hashed before it is saved keeps the hash
            // of Id 0 afterwards.
            if (!_hashCode.HasValue)
            {
                _hashCode = Id.GetHashCode();
            }

            return _hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            UserGroupPermission item = obj as UserGroupPermission;
            if (item == null)
            {
                return false;
            }

            // Two unsaved permissions both report Id 0, so they fall back to reference equality
            // instead of matching each other.
            bool bothAreTransientWithSameId = object.Equals(item.Id, 0) && object.Equals(this.Id, 0);
            if (bothAreTransientWithSameId)
            {
                return object.ReferenceEquals(this, obj);
            }

            return this.Id.Equals(item.Id);
        }

        public static bool operator ==(UserGroupPermission x, UserGroupPermission y)
        {
            // Casting to object compares references without re-entering this operator; two nulls
            // are equal, and one null against an instance is not.
            if ((object)x == (object)y)
            {
                return true;
            }

            if ((object)x == null || (object)y == null)
            {
                return false;
            }
            return x.Equals(y);
        }

        public static bool operator !=(UserGroupPermission x, UserGroupPermission y)
        {
            return !(x == y);
        }


        /// <summary>Gets or sets the permission id.</summary>
        public virtual int PermissionId { get; protected set; }

        internal static IRepository<UserGroupPermission> _repo;

        internal static IRepository<UserGroupPermission> GetRepo()
        {
            // When _repo is not assigned, nothing is cached, so each call repeats the license
            // check and the container resolution.
            if (_repo != null)
                return _repo;

            LicensingService.AuthenticateLicense();

            return IoC.Instance.Resolve<IRepository<UserGroupPermission>>();
        }

        /// <summary>Generic method for getting any user group permission object.</summary>
        /// <returns>A user group permission object</returns>
        public static UserGroupPermission Get(object id)
        {
            return GetRepo().Get(id);
        }

        /// <summary>Gets a user group permission object.</summary>
        /// <returns>A user group permission object</returns>
        public static UserGroupPermission SingleOrDefault(System.Linq.Expressions.Expression<Func<UserGroupPermission, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static UserGroupPermission FirstOrDefault(System.Linq.Expressions.Expression<Func<UserGroupPermission, bool>> expression)
        {
            // Takes the first row of the filtered query, so several matches still yield one
            // result, and null comes back when none match.
            return GetRepo().Select(expression).FirstOrDefault();
        }

        public static bool Exists(System.Linq.Expressions.Expression<Func<UserGroupPermission, bool>> expression)
        {
            return UserGroupPermission.All().Any(expression);
        }

        /// <summary>Finds user group permission objects from a query object.</summary>
        public static IList<UserGroupPermission> Find(System.Linq.Expressions.Expression<Func<UserGroupPermission, bool>> expression)
        {
            // ToList runs the query at once, whereas All returns a query that runs only when it is
            // enumerated.
            return GetRepo().Select(expression).ToList();
        }


        /// <summary>Returns a list of all available user group permission objects.</summary>
        /// <returns>A list of user group permission objects.</returns>
        public static IQueryable<UserGroupPermission> All()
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

        public static void Delete(System.Linq.Expressions.Expression<Func<UserGroupPermission, bool>> expression)
        {
            // Hands the predicate to DeleteMany rather than going through an instance's Delete.
            GetRepo().DeleteMany(expression);
        }

        /// <summary>
        /// Each new instance gets a fresh random Guid at construction, separate from the database
        /// Id.
        /// </summary>
        public virtual Guid Guid { get; set; } = System.Guid.NewGuid();

    }
}
