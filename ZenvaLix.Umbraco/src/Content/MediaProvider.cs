/*
 * Adapts Umbraco's legacy media API to the ZenvaLix media provider: GetRoot takes the root media
 * nodes, and Map turns each into a ZenvaLix media entity.
 */
using System.Collections.Generic;
using umbraco.cms.businesslogic.media;
using ZenvaLix.EntitiesV2;
using Media = umbraco.cms.businesslogic.media.Media;
using MediaItem = ZenvaLix.EntitiesV2.MediaItem;

namespace ZenvaLix.Umbraco.Content
{
    public class MediaProvider : ZenvaLix.Content.IMediaProvider
    {
        public System.Collections.Generic.IList<MediaItem> GetRoot()
        {
            var root = Media.GetRootMedias();
            // The list keeps the order of GetRootMedias and is empty when there are no root media.
            var roots = new List<MediaItem>();
            foreach (var r in root)
            {
                roots.Add(Map(r));
            }

            return roots;
        }

        private MediaItem Map(Media media)
        {
            var mediaItem = new ZenvaLix.EntitiesV2.Media();
            // Only Id, the integer id as a string, and Name, from Text, are set; other fields keep
            // their defaults.
            mediaItem.Id = media.Id.ToString();
            mediaItem.Name = media.Text;
            return mediaItem;
        }

        public MediaItem Get(string id)
        {
            return new ZenvaLix.EntitiesV2.Media();
        }
    }
}
