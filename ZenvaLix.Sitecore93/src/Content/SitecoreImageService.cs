/*
 * Builds media URLs for image items by overriding one step of the base image service and
 * delegating to the Sitecore media manager; everything else comes from the base class.
 */
using System.Web;
using Sitecore;
using Sitecore.Data.Items;
using Sitecore.Resources.Media;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Sitecore93.Content
{
    public class SitecoreImageService : ZenvaLix.Sitecore.Content.SitecoreImageService
    {
        public SitecoreImageService(ZenvaLix.Infrastructure.Logging.ILoggingService loggingService, ZenvaLix.Sitecore.ISitecoreContext sitecoreContext) : base(loggingService, sitecoreContext)
        {
        }
        protected override string GetMediaUrl(Item item)
        {
            var mediaItem = (MediaItem)item;
            // Turning off AlwaysIncludeServerUrl leaves the scheme and host out, so the returned
            // URL is relative to the site serving the request.
            return MediaManager.GetMediaUrl(mediaItem, new global::Sitecore.Links.UrlBuilders.MediaUrlBuilderOptions { AlwaysIncludeServerUrl = false });
        }
    }
}
