// Stand-in for Umbraco 7's settings (Umbraco.Core.Configuration; a CMS host, not rebuilt): the security and
// provider settings the Umbraco 7 integration reads, with the values a host has when its umbracoSettings.config
// leaves them at their defaults.
namespace Umbraco.Core.Configuration
{
    public class UmbracoConfig
    {
        private static readonly UmbracoConfig _for = new UmbracoConfig();
        private readonly UmbracoSettingsSection _settings = new UmbracoSettingsSection();

        public static UmbracoConfig For
        {
            get { return _for; }
        }

        public UmbracoSettingsSection UmbracoSettings()
        {
            return _settings;
        }
    }

    public class UmbracoSettingsSection
    {
        public UmbracoSettingsSection()
        {
            Security = new SecuritySection();
            Providers = new ProvidersSection();
        }

        public SecuritySection Security { get; private set; }

        public ProvidersSection Providers { get; private set; }
    }

    public class SecuritySection
    {
        public SecuritySection()
        {
            AuthCookieName = "UMB_UCONTEXT";
        }

        /// <summary>Name of the cookie that carries the back-office user's forms ticket.</summary>
        public string AuthCookieName { get; private set; }
    }

    public class ProvidersSection
    {
        public ProvidersSection()
        {
            DefaultBackOfficeUserProvider = "UsersMembershipProvider";
        }

        /// <summary>Name of the membership provider that holds the back-office users.</summary>
        public string DefaultBackOfficeUserProvider { get; private set; }
    }
}
