/*
 * A media item that holds child items, which can be folders too; Children stays null until it is
 * assigned.
 */
using System.Collections.Generic;

namespace ZenvaLix.EntitiesV2
{
    public class MediaFolder : MediaItem
    {
        public IList<MediaItem> Children { get; set; }
    }
}
