/*
 * Writes to an index in batches of untyped objects, to add, update or delete them.
 */
using System.Collections.Generic;

namespace ZenvaLix.Search
{
    public interface IIndexWriter
    {
        void AddBatch(IEnumerable<object> batch);
        void DeleteBatch(IEnumerable<object> batch);
        void UpdateBatch(IEnumerable<object> batch);
    }
}
