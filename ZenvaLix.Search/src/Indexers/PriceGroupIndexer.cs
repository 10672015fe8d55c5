/*
 * Keeps search-index price groups in step with entity price groups through BatchIndexer. Index
 * updates every given Guid with no DisplayOnSite filter, and Deindex deletes every given Guid. The
 * single-item overloads wrap their argument in an array and delegate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Search.Models;
using UPG = ZenvaLix.Search.Models.PriceGroup;
using PG = ZenvaLix.EntitiesV2.PriceGroup;

namespace ZenvaLix.Search.Indexers
{
    public class PriceGroupIndexer : IIndexer<PG>, IDeindexer<PG>, IIndexer<IEnumerable<PG>>, IDeindexer<IEnumerable<PG>>
    {
        [Mandatory]
        public IBatchIndexer BatchIndexer { get; set; }

        public void Index(PG priceGroup)
        {
            Index(new [] { priceGroup });
        }

        public void Index(IEnumerable<PG> priceGroups)
        {
            BatchIndexer.IndexInBatches<UPG>((IIndexWriter indexWriter, List<UPG> localizedItems) =>
                indexWriter.UpdateBatch(localizedItems), priceGroups.Select(p => p.Guid));
        }

        public void Deindex(PG priceGroup)
        {
            Deindex(new [] { priceGroup });
        }

        public void Deindex(IEnumerable<PG> priceGroups)
        {
            // ToList enumerates priceGroups once, here, before any batching starts.
            var productGuids = priceGroups.Select(p => p.Guid).ToList();
            BatchIndexer.IndexInBatches<UPG>((indexWriter, localizedItems) =>
                indexWriter.DeleteBatch(localizedItems), productGuids);
        }
    }
}
