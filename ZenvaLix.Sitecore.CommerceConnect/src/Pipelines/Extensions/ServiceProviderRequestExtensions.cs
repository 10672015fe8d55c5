using Sitecore.Commerce.Services;

namespace ZenvaLix.Sitecore.CommerceConnect.Pipelines.Extensions
{
    public static class ServiceProviderRequestExtensions
    {
        /// <summary>
        /// True only when "FromZenvaLix" is present and true; a non-bool value throws on the cast.
        /// </summary>
        public static bool OriginatesFromZenvalix(this ServiceProviderRequest @this)
        {
            return @this.Properties.Contains("FromZenvaLix") && (bool)@this.Properties["FromZenvaLix"];
        }
    }
}
