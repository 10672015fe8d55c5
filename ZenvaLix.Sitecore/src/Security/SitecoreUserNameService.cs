using Sitecore.Security.Accounts;
using Sitecore.Security.Authentication;
using ZenvaLix.Security;

namespace ZenvaLix.Sitecore.Security
{
    /// <summary>
    /// Implements ICurrentUserNameService by asking Sitecore's authentication manager for the
    /// active user on every read.
    /// </summary>
    public class SitecoreUserNameService : ICurrentUserNameService
    {
        public string CurrentUserName
        {
            get
            {
                // LocalName gives the account name without its domain prefix.
                return ((Account)AuthenticationManager.GetActiveUser()).LocalName;
            }
        }
    }
}
