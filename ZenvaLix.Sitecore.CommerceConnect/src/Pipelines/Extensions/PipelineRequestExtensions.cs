/*
 * Reads the "FromSitecore" flag, which is true only when present and true; a non-bool value
 * throws.
 */
using ZenvaLix.Pipelines;

namespace ZenvaLix.Sitecore.CommerceConnect.Pipelines.Extensions
{
    public static class PipelineRequestExtensions
    {
        public static bool OriginatesFromSitecore(this PipelineRequest @this)
        {
            return @this.Properties.ContainsKey("FromSitecore") && (bool)@this.Properties["FromSitecore"];
        }
    }
}
