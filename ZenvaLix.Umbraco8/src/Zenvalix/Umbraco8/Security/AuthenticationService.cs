/*
 * Treats the caller as authenticated exactly when the injected user service returns a non-null
 * current user, and leaves all user lookup to that service.
 */
using System;
using ZenvaLix.Security;

namespace ZenvaLix.Umbraco8.Security
{
    public class AuthenticationService : IAuthenticationService
    {
        readonly IUserService _userService;

        public AuthenticationService(IUserService userService)
        {
            _userService = userService;
        }

        public virtual bool IsAuthenticated()
        {
            return _userService.GetCurrentUser() != null;
        }

        public virtual void PromptForLogin()
        {
           throw new NotImplementedException();
        }
    }
}
