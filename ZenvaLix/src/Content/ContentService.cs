/*
 * Each method resolves its service from the shared ObjectFactory instance on every call and passes
 * the result straight through, so results follow whatever is registered there at call time.
 */
using System.Collections.Generic;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Security;

namespace ZenvaLix.Content
{
    /// <summary>
    /// Content information from the host, read through the services registered for it.
    /// </summary>
    public class ContentService
    {
        public User GetCurrentUser()
        {
            // Only Name is set on the new User.
            return new User { Name = ObjectFactory.Instance.Resolve<ICurrentUserNameService>().CurrentUserName };
        }

        public IEnumerable<Domain> GetDomains()
        {
            return ObjectFactory.Instance.Resolve<IDomainService>().GetDomains();
        }

        public string GetConnectionString()
        {
            return ObjectFactory.Instance.Resolve<IConnectionStringLocator>().LocateConnectionString();
        }
    }
}
