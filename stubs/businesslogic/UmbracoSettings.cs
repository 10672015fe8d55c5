// Stand-in for the Umbraco 4/6 host's settings (umbraco.UmbracoSettings, from its config/umbracoSettings.config; a CMS
// host, not rebuilt): the name of the membership provider that holds the back-office users, as the host ships it.
namespace umbraco
{
    public class UmbracoSettings
    {
        public static string DefaultBackofficeProvider
        {
            get { return "UsersMembershipProvider"; }
        }
    }
}
