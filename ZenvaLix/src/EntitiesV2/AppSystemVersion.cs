/*
 * Active-record entity that stores a schema version number and a migration name, keyed by
 * AppSystemVersionId. Every static query helper and the instance Save and Delete go through
 * GetRepo. GetRepo returns the injected _repo when one is set. Otherwise it runs the license check
 * and resolves a repository from the object factory. Equality and hashing follow Id, and instances
 * whose Id is 0 are compared by reference instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.EntitiesV2
{
	public class AppSystemVersion : IEntity
	{
        [System.NonSerializedAttribute()]
        internal static IRepository<AppSystemVersion> _repo = null;

        public virtual int Id
        {
            get
            {
                return AppSystemVersionId;
            }
        }

        private int? _hashCode;

        /// <summary>
        /// The hash is computed from Id on the first call and kept. It stays tied to the Id the
        /// entity had at that moment, even if Id changes afterwards.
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
            AppSystemVersion itemCastedToAppSystemVersion = obj as AppSystemVersion;
            if (((object)itemCastedToAppSystemVersion == null))
            {
                return false;
            }
            // Id 0 on both sides means neither object has an identity yet. The check then falls
            // back to reference identity: obj is typed as object, so this == obj binds to
            // reference equality, not to the overloaded operator. Two distinct new instances are
            // unequal, while instances with Id 7 and 7 are equal.
            if ((object.Equals(itemCastedToAppSystemVersion.Id, 0) 
                        && object.Equals(this.Id, 0)))
            {
                return (this == obj);
            }
            return this.Id.Equals(itemCastedToAppSystemVersion.Id);
        }

        public static bool operator ==(AppSystemVersion x, AppSystemVersion y)
        {
            // The same instance, or two nulls, counts as equal here. A single null returns false
            // before Equals could be called on a null receiver.
            if (System.Object.ReferenceEquals(x, y))
            {
                return true;
            }
            if (((((object)x == null) 
                        || ((object)y == null))))
            {
                return false;
            }
            return x.Equals(y);
        }

        public static bool operator !=(AppSystemVersion x, AppSystemVersion y)
        {
            return (!(x == y));
        }
        
        #region Simple Properties
        
        public virtual int AppSystemVersionId { get; protected set; }
        
        public virtual int SchemaVersion { get; set; }
        
        public virtual string MigrationName { get; set; }
        
        #endregion

        internal static IRepository<AppSystemVersion> GetRepo()
        {
            if (_repo != null)
            {
                return _repo;
                
            }
            // The license check runs before resolution, so if it throws, no repository is returned
            // to the caller.
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
           return Infrastructure.ObjectFactory.Instance.Resolve<IRepository<AppSystemVersion>>();
        }
        
        public static AppSystemVersion Get(object id)
        {
            return GetRepo().Get(id);
            
        }
        
        public static AppSystemVersion SingleOrDefault(System.Linq.Expressions.Expression<Func<AppSystemVersion, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
            
        }
        
        public static AppSystemVersion FirstOrDefault(System.Linq.Expressions.Expression<Func<AppSystemVersion, bool>> expression)
        {
            // Filters through the repository's Select and takes the first match, giving null when
            // nothing matches.
            return GetRepo().Select(expression).FirstOrDefault();
            
        }
        
        public static bool Exists(System.Linq.Expressions.Expression<Func<AppSystemVersion, bool>> expression)
        {
            // Runs Any with the predicate over the queryable from All.
            return All().Any(expression);
            
        }
        
        public static IList<AppSystemVersion> Find(System.Linq.Expressions.Expression<Func<AppSystemVersion, bool>> expression)
        {
            // ToList runs the query immediately and returns the results as a list.
            return GetRepo().Select(expression).ToList();
            
        }
        
        public static System.Linq.IQueryable<AppSystemVersion> All()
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
        
        public static void Delete(System.Linq.Expressions.Expression<Func<AppSystemVersion, bool>> expression)
        {
            GetRepo().DeleteMany(expression); 
        }
        
        /// <summary>
        /// Each new instance starts with a fresh Guid from this initializer.
        /// </summary>
        public virtual Guid Guid { get; set; } = Guid.NewGuid();
    }
}
