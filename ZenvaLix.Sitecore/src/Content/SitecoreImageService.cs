/*
 * Resolves an image id through the content database of the injected Sitecore context. It starts
 * from a fallback "not found" image and replaces its name and URL only when the id parses and
 * names an item.
 */
using Sitecore.Data;
using Sitecore.Data.Items;
using Sitecore.Resources.Media;
using ZenvaLix.Content;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Sitecore.Content
{
    /// <summary>
    /// Images are media items of the content database, named by their ids ("{GUID}"); an id that names none gives the
    /// "not found" image.
    /// </summary>
    public class SitecoreImageService : IImageService
    {
        private readonly ILoggingService _loggingService;
        private readonly ISitecoreContext _sitecoreContext;

        public SitecoreImageService(ILoggingService loggingService, ISitecoreContext sitecoreContext)
        {
            _loggingService = loggingService;
            _sitecoreContext = sitecoreContext;
        }

        public global::ZenvaLix.Content.Content GetImage(string id)
        {
            // The fallback keeps the requested id, so a missing image still reports the id it was
            // asked for.
            var image = new global::ZenvaLix.Content.Content
            {
                Id = id,
                Name = "image_not_found.jpg",
                Url = "/sitecore modules/Shell/zenvaLix/images/ui/image_not_found.jpg"
            };

            ID itemId;
            // An id that ID.TryParse rejects skips the database lookup and takes the same logged
            // fallback path as an id that names no item.
            var item = ID.TryParse(id, out itemId) ? _sitecoreContext.ContentDatabase.GetItem(itemId) : null;
            if (item == null)
            {
                _loggingService.Log<SitecoreImageService>("No media item " + id + " in the content database.");
                return image;
            }

            image.Name = item.Name;
            image.Url = GetMediaUrl(item);
            return image;
        }

        protected virtual string GetMediaUrl(Item item)
        {
            // Wraps the item as a MediaItem for MediaManager; the method is virtual, so a subclass
            // can supply the URL another way.
            return MediaManager.GetMediaUrl((MediaItem)item);
        }
    }
}
