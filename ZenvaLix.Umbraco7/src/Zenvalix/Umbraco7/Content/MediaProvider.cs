/*
 * Lists Umbraco's top-level media as ZenvaLix media entities. Each item goes through Map, which
 * copies only its numeric id, as a string, and its name.
 */
using System.Collections.Generic;
using Umbraco.Core.Models;
using ZenvaLix.Content;
using Umbraco.Core;

namespace ZenvaLix.Umbraco7.Content
{
    public class MediaProvider : IMediaProvider
    {
        public IList<ZenvaLix.EntitiesV2.MediaItem> GetRoot()
        {
            // Only root-level media are fetched, so items inside folders are not included.
            var rootMedia = ApplicationContext.Current.Services.MediaService.GetRootMedia();
            var mediaItems = new List<EntitiesV2.MediaItem>();
            foreach (var media in rootMedia)
            {
                mediaItems.Add(Map(media));
            }

            return mediaItems;
        }

        private EntitiesV2.MediaItem Map(IMedia media)
        {
            var m = new EntitiesV2.Media();
            // The integer id becomes its decimal string, so 1057 becomes "1057".
            m.Id = media.Id.ToString();
            m.Name = media.Name;

            return m;
        }

        public EntitiesV2.MediaItem Get(string id)
        {
            return new ZenvaLix.EntitiesV2.Media();
        }
    }
}
