using System;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;

namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// A redirect url allowed for a store's (ProductCatalogGroup) API clients
    /// </summary>
    public class AuthenticationRedirectUrl : IEntity
    {
        int? _hashCode;

        /// <summary>
        /// The unique identifier
        /// </summary>
        public virtual System.Guid Guid { get; set; } = Guid.NewGuid();

        /// <summary>
        /// The url
        /// </summary>
        public virtual string Url { get; set; }

        /// <summary>
        /// The store (ProductCatalogGroup) holding this AuthenticationRedirectUrl
        /// </summary>
        public virtual ProductCatalogGroup ProductCatalog { get; set; }

        /// <summary>
        /// Primary key
        /// </summary>
        public virtual int AuthenticationRedirectUrlId { get; protected set; }

        /// <summary>
        /// The unique identifier
        /// </summary>
        public virtual int Id { get { return this.AuthenticationRedirectUrlId; } }

        /// <summary>
        /// Returns a hash code based on the unique identifier
        /// </summary>
        public override int GetHashCode()
        {
            if (!_hashCode.HasValue)
            {
                _hashCode = Id.GetHashCode();
            }
            return _hashCode.Value;
        }

        /// <summary>
        /// Overrides default equals method to support comparing entities with database identities instead of referring to the same object instance
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as AuthenticationRedirectUrl;

            if ((object)other == null)
                return false;

            var idsAreTransient = Object.Equals(other.Id, 0) &&
                                  Object.Equals(this.Id, 0);

            if (idsAreTransient)
                return this == obj;

            return this.Id.Equals(other.Id);
        }

        /// <summary>
        /// Equals
        /// </summary>
        public static bool operator ==(AuthenticationRedirectUrl x, AuthenticationRedirectUrl y)
        {
            if ((object)x == (object)y)
                return true;

            if ((object)x == null || (object)y == null)
                return false;

            return x.Equals(y);
        }

        /// <summary>
        /// Not Equals
        /// </summary>
        public static bool operator !=(AuthenticationRedirectUrl x, AuthenticationRedirectUrl y)
        {
            return !(x == y);
        }

        internal static IRepository<AuthenticationRedirectUrl> GetRepo()
        {
            LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<IRepository<AuthenticationRedirectUrl>>();
        }

        /// <summary>
        /// Deletes underlying database record for this AuthenticationRedirectUrl instance
        /// </summary>
        public virtual void Delete()
        {
            GetRepo().Delete(this);
        }
    }
}
