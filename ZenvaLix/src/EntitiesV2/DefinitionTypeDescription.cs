using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;

namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// DefinitionTypeDescription table
    /// </summary>
    public class DefinitionTypeDescription : IEntity
    {
        /// <summary>
        /// Cached on first call; an unsaved description keeps hash 0 after it gets an id.
        /// </summary>
        private int? _hashCode;
        /// <summary>
        /// When set, GetRepo returns this and skips the licence check.
        /// </summary>
        internal static IRepository<DefinitionTypeDescription> _repo;

        /// <summary>
        /// Gets the definition type description id.
        /// </summary>
        public virtual int Id
        {
            get { return DefinitionTypeDescriptionId; }
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            if (!_hashCode.HasValue)
            {
                _hashCode = Id.GetHashCode();
            }
            return _hashCode.Value;
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals(object obj)
        {
            DefinitionTypeDescription other = obj as DefinitionTypeDescription;
            if (other == null)
                return false;

            var objId = Id;
            var otherId = other.Id;
            
            // Two unsaved descriptions (both id 0) are equal only when they are the same instance.
            if (Object.Equals(otherId, default(int)) && Object.Equals(objId, default(int)))
            {
                return (this == obj);
            }

            // Once either side has an id, equality is by id alone.
            return objId.Equals(otherId);
        }

        /// <summary>
        /// A definition type description can only be equal to another if the ids are the same
        /// </summary>
        /// <param name="x">The first description.</param>
        /// <param name="y">The second description.</param>
        /// <returns></returns>
        public static bool operator ==(DefinitionTypeDescription x, DefinitionTypeDescription y)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(x, y))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)x == null) || ((object)y == null))
            {
                return false;
            }
            return x.Equals(y);
        }

        /// <summary>
        /// Determines if two definition type descriptions are not equal based on the ids
        /// </summary>
        /// <param name="x">The first description.</param>
        /// <param name="y">The second description.</param>
        /// <returns></returns>
        public static bool operator !=(DefinitionTypeDescription x, DefinitionTypeDescription y)
        {
            return !(x == y);
        }

        /// <summary>
        /// Gets or protected sets the definition type description id.
        /// </summary>
        /// <value>The definition type description id.</value>
        public virtual int DefinitionTypeDescriptionId { get; protected set; }
        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public virtual string DisplayName { get; set; }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public virtual string Description { get; set; }
        /// <summary>
        /// Gets or sets the culture code.
        /// </summary>
        /// <value>The culture code.</value>
        public virtual string CultureCode { get; set; }
                
        /// <summary>
        /// Every static query and every Save or Delete checks the licence unless _repo is set.
        /// </summary>
        internal static IRepository<DefinitionTypeDescription> GetRepo()
        {
            if(_repo != null)
				return _repo;

			LicensingService.AuthenticateLicense();

            // Resolved again on each call, since the result is not kept in _repo.
            return ObjectFactory.Instance.Resolve<IRepository<DefinitionTypeDescription>>();
        }

        public static DefinitionTypeDescription Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static DefinitionTypeDescription SingleOrDefault(Expression<Func<DefinitionTypeDescription, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static DefinitionTypeDescription FirstOrDefault(Expression<Func<DefinitionTypeDescription, bool>> expression)
        {
            // Returns the first match and does not throw when several descriptions match, unlike
            // SingleOrDefault.
            return GetRepo().Select(expression).FirstOrDefault();
        }

        public static bool Exists(Expression<Func<DefinitionTypeDescription, bool>> expression)
        {
            // The predicate is applied to the full queryable from All().
            return All().Any(expression);
        }

        public static IList<DefinitionTypeDescription> Find(Expression<Func<DefinitionTypeDescription, bool>> expression)
        {
            return GetRepo().Select(expression).ToList<DefinitionTypeDescription>();
        }

        public static IQueryable<DefinitionTypeDescription> All()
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

        public static void Delete(Expression<Func<DefinitionTypeDescription, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }

        /// <summary>
        /// Gets or sets the definition type.
        /// </summary>
        /// <value>The definition type.</value>
        public virtual DefinitionType DefinitionType { get;  set; }

        /// <summary>
        /// Gets the GUID.
        /// </summary>
        /// <value>The GUID.</value>
        public virtual Guid Guid { get; set; } = System.Guid.NewGuid();
    }

}
