/*
 * Declares an authentication check and a login prompt.
 */
namespace ZenvaLix.Security
{
    public interface IAuthenticationService
    {
        bool IsAuthenticated();
        void PromptForLogin();
    }

}
