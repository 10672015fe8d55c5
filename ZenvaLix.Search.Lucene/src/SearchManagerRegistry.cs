/*
 * Keeps one lazily created SearcherTaxonomyManager for each pair of document type and culture, in
 * a process-wide concurrent dictionary. GetOrAdd registers the factory without running it; the
 * manager is built the first time Value is read. The refresh methods touch only managers that
 * already exist. The dispose methods remove an entry before disposing it, so a later GetOrAdd
 * starts a fresh manager.
 */
using Lucene.Net.Facet.Taxonomy;
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;

namespace ZenvaLix.Search.Lucene
{
    public class SearchManagerRegistry
    {
        static readonly ConcurrentDictionary<(Type type, CultureInfo culture), Lazy<SearcherTaxonomyManager>> Managers
            = new ConcurrentDictionary<(Type, CultureInfo), Lazy<SearcherTaxonomyManager>>();

        /// <summary>
        /// If two threads race, more than one Lazy may be built, but only one is stored. The
        /// factory runs only when Value is read, so the stored manager is created once.
        /// </summary>
        public static Lazy<SearcherTaxonomyManager> GetOrAdd<T>(CultureInfo culture, Func<SearcherTaxonomyManager> valueFactory)
        {
            return Managers.GetOrAdd((typeof(T), culture), cultureInfo => new Lazy<SearcherTaxonomyManager>(valueFactory));
        }

        public static void Dispose()
        {
            foreach (var key in Managers.Keys)
            {
                if (Managers.TryRemove(key, out var manager))
                {
                    // Reading Value here creates a manager that was never used, only so that it
                    // can be disposed.
                    manager.Value.Dispose();
                }
            }
        }

        public static void Dispose<T>()
        {
            Dispose(typeof(T));
        }

        static void Dispose(Type type)
        {
            foreach (var key in Managers.Keys.Where(key => key.type == type))
            {
                if (Managers.TryRemove(key, out var manager))
                {
                    manager.Value.Dispose();
                }
            }
        }

        public static void RefreshIfNeeded()
        {
            foreach (var manager in Managers.Where(m => m.Value.IsValueCreated))
            {
                manager.Value.Value.MaybeRefresh();
            }
        }

        public static void RefreshIfNeeded<T>()
        {
            RefreshIfNeeded(typeof(T));
        }

        static void RefreshIfNeeded(Type type)
        {
            foreach (var mgr in Managers.Where(mgr => mgr.Key.type == type && mgr.Value.IsValueCreated))
            {
                mgr.Value.Value.MaybeRefresh();
            }
        }
    }
}
