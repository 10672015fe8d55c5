/*
 * Lets the attribute pick factories: CanHandle tests a scheme name, then
 * CreateAuthorizationProvider builds a provider.
 */
using ZenvaLix.Headless.Authentication.Authorization.Providers;

namespace ZenvaLix.Headless.Authentication.Authorization.Factories {
    public interface IAuthorizationProviderFactory {
        bool CanHandle(string authenticationScheme);
        IAuthorizationProvider CreateAuthorizationProvider();

    }
}
