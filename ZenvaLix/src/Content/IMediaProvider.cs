/*
 * Declares a contract that returns a list of media items, or one item looked up by a string id.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Content
{
    public interface IMediaProvider
    {
        IList<MediaItem> GetRoot();
        MediaItem Get(string id);
    }
}
