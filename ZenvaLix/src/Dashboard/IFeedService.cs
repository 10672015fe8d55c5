/*
 * Declares reading the list of FeedItem entries and adding one entry.
 */
using System.Collections.Generic;
using ZenvaLix.Dashboard.Models;

namespace ZenvaLix.Dashboard
{
    public interface IFeedService
    {
        IList<FeedItem> GetFeed();
        void AddFeedItem(FeedItem feedItem);
    }
}
