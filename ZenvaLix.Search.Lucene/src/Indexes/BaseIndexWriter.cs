/*
 * Base for index writers: subclasses supply batch add, delete and update, and can read an entity's
 * public and non-public instance properties through a reflection cache shared by all writers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ZenvaLix.Search.Lucene.Indexes
{
    public abstract class BaseIndexWriter : IIndexWriter
    {
        private static readonly ConcurrentDictionary<Type, List<PropertyInfo>> PropertyCache = new ConcurrentDictionary<Type, List<PropertyInfo>>();
        public abstract void AddBatch(IEnumerable<object> batch);
        public abstract void DeleteBatch(IEnumerable<object> batch);
        public abstract void UpdateBatch(IEnumerable<object> batch);

        /// <summary>
        /// Keyed by the runtime type, not the declared one; a null entity throws on GetType.
        /// </summary>
        protected static List<PropertyInfo> GetDeclaredProperties(object entity) {
            return PropertyCache.GetOrAdd(entity.GetType(), (Type type) => type
                .GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .ToList());
        }
    }
}
