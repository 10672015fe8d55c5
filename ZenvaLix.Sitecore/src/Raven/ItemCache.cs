/*
 * Keeps UcItem documents in memory by id, bounded in the order they were stored, and separately
 * remembers the child ids that belong to each parent. StoreItem and StoreChildren add entries.
 * Once the queue of stored ids grows past the limit, the oldest ids are dequeued, and EvictItem
 * drops both the item and any child list keyed by that id. Lookups return null on a miss.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using ZenvaLix.Sitecore.Documents;
using ZenvaLix.Sitecore.Extensions;
using ZenvaLix.Sitecore.SitecoreDataProvider;
using ZenvaLix.Transactions;

namespace ZenvaLix.Sitecore.Raven
{
    public class ItemCache
    {
        /// <summary>
        /// The limit is compared with the number of queued ids after each enqueue.
        /// </summary>
        private int MaxNumberOfItemsInCache { get; set; }
        private ConcurrentDictionary<Guid, UcItem> Items { get; set; }
        /// <summary>
        /// Ids in the order they were stored; the head is the next one evicted.
        /// </summary>
        private ConcurrentQueue<Guid> ItemIdsByInsertTime { get; set; }
        private ConcurrentDictionary<Guid, List<Guid>> ChildIds { get; set; }

        public ItemCache(int maxNumberOfItems)
        {
            MaxNumberOfItemsInCache = maxNumberOfItems;
            Items = new ConcurrentDictionary<Guid, UcItem>();
            ItemIdsByInsertTime = new ConcurrentQueue<Guid>();
            ChildIds = new ConcurrentDictionary<Guid, List<Guid>>();
        }

        public UcItem LookupItem(Guid id)
        {
            UcItem item;
            Items.TryGetValue(id, out item);
            return item;
        }

        public List<Guid> LookupChildIds(Guid parent)
        {
            List<Guid> childIds;
            if (ChildIds.TryGetValue(parent, out childIds))
            {
                // The list held by the cache is returned, not a copy, so changes to it change the
                // cache.
                return childIds;
            }
            return null;
        }

        public void StoreItem(UcItem item)
        {
            // TryAdd leaves an item that is already cached in place, so a newer copy with the same
            // id does not replace it.
            Items.TryAdd(item.Id, item);
            ItemIdsByInsertTime.Enqueue(item.Id);
            // For example, with a limit of 2, storing A, B and C leaves three queued ids, so A is
            // dequeued and evicted.
            while (ItemIdsByInsertTime.Count > MaxNumberOfItemsInCache)
            {
                Guid itemId;
                if (ItemIdsByInsertTime.TryDequeue(out itemId))
                {
                    EvictItem(itemId);
                }
            }
        }

        public void StoreChildren(Guid parentId, IEnumerable<UcItem> children)
        {
            if (!ChildIds.ContainsKey(parentId))
            {
                ChildIds.TryAdd(parentId, new List<Guid>());
            }
            List<Guid> childIds;
            ChildIds.TryGetValue(parentId, out childIds);
            if (childIds != null)
            {
                foreach (var child in children)
                {
                    // Repeated calls for the same parent append to the existing list, so ids can
                    // repeat; RavenDataProvider removes duplicates when it converts the list.
                    childIds.Add(child.Id);
                    StoreItem(child);
                }
            }

        }

        public void EvictItem(Guid itemId)
        {
            UcItem item;
            Items.TryRemove(itemId, out item);
            List<Guid> ids;
            // Child lists are keyed by the parent id, so evicting an item also forgets its
            // children's ids. The child items themselves stay until their own eviction.
            ChildIds.TryRemove(itemId, out ids);
        }
    }
}
