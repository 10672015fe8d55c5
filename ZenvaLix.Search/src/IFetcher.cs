/*
 * Fetches items in batches, where each item maps a culture to its T; batch size defaults to 300.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZenvaLix.Search
{
    public interface IFetcher<T> : NonGeneric.IFetcher
    {
        IEnumerable<IEnumerable<IDictionary<CultureInfo, T>>> InBatches( IEnumerable<Guid> ids = null, uint batchSize = 300);
    }
}
