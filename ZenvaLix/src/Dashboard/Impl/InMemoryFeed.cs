using System;
using ZenvaLix.Infrastructure.Components.Windsor;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Dashboard.Models;
using ZenvaLix.Security;

namespace ZenvaLix.Dashboard.Impl
{
    /// <summary>
    /// Holds feed items in memory. Please override into your own component filling the queue with items
    /// from an external source.
    /// </summary>
    public class InMemoryFeed : IFeedService
    {
        /// <summary>
        /// This is the size of the queue.
        /// </summary>
        [Mandatory]
        public int FeedSize { get; set; }

        /// <summary>
        /// This is the default value for getting a list of FeedItems for all roles the current logged in admin has.
        /// </summary>
        [Mandatory]
        public IRoleService RoleService { get; set; }

        /// <summary>
        /// This is the default value for checking if a user is admin.
        /// </summary>
        [Mandatory]
        public IUserService UserService { get; set; }

        /// <summary>
        /// This is the queue holding feed items.
        /// </summary>
        protected static readonly ConcurrentQueue<FeedItem> Queue = new ConcurrentQueue<FeedItem>();


        /// <summary>
        /// Returns a list of Feedservice
        /// </summary>
        /// <returns>A list of Feeditems</returns>
        public virtual IList<FeedItem> GetFeed()
        {
            // Reversing the queue puts the newest items first.
            var feedItems = Queue.ToArray().Reverse();
            // Admins see every item whatever its RoleId.
            if (UserService.GetCurrentUser().IsAdmin) return feedItems.ToList();

            var userRoles = RoleService.GetRolesForUser();
            // Other users only see items whose RoleId matches one of their roles. If they have no
            // roles, the feed is empty.
            return feedItems.Where(x=> userRoles.Any(r=> r.RoleId == x.RoleId)).ToList();
        }

        /// <summary>
        /// Adds a feeditem to the queue.
        /// </summary>
        /// <param name="feedItem">Takes a feeditem</param>
        public virtual void AddFeedItem(FeedItem feedItem)
        {
            if (feedItem == null) throw new ArgumentNullException("feedItem");
            
            // The queue is static, so every instance shares it. Trimming happens after the
            // enqueue, so a FeedSize of 0 drops the new item at once.
            Queue.Enqueue(feedItem);
            // adjust size of Queue, to make old entries fall out.
            if(FeedSize < 0)
                FeedSize = 0;

            // The oldest items leave first. With FeedSize 3 and 4 queued, one item is removed.
            while (Queue.Count > FeedSize)
            {
                FeedItem _;
                Queue.TryDequeue(out _);
            }
        }
    }
}
