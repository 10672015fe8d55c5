/*
 * Caches child ID lists by item Guid only while a full catalog scan is reported in progress;
 * outside a scan, Store ignores its data and Fetch discards the whole cache, and Fetch returns
 * null on any miss.
 */
using Sitecore.Collections;
using System;
using System.Collections.Concurrent;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Sitecore.SitecoreDataProvider.Impl {
    public class ChildIdsCache {

        private ConcurrentDictionary<Guid, IDList> _cache;

        public IDList Fetch(Guid id)
        {
            if (IsPublishingOrIndexingInProgress())
            {
                if (_cache!=null && _cache.ContainsKey(id))
                {
                    return _cache[id];
                }
            }
            else
            {
                // Clearing here means the next scan starts empty instead of reusing lists stored
                // during an earlier one.
                _cache = null;
            }
            return null;
        }

        public void Store(Guid id, IDList data)
        {
            if (!IsPublishingOrIndexingInProgress())
                return;
            if (_cache==null)
            {
                _cache = new ConcurrentDictionary<Guid, IDList>();
            }
            _cache[id] = data;

        }

        private bool IsPublishingOrIndexingInProgress()
        {
            return ObjectFactory.Instance.Resolve<IDetectFullCategoryScan>().FullCatalogScanInProgress;
        }
    }
}
