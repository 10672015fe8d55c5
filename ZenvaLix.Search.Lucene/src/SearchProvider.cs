/*
 * Gives callers Lucene disk indexes over an A/B pair of folders under the configured base path.
 * Searches use the active side through GetIndex. WriteAndToggle rebuilds the inactive side and
 * then makes it active, while Write updates the sides in place. The settings sit in a static
 * field, and the toggle is built once per process from whichever settings are current when it is
 * first used. A constructor must therefore run before any member reads Toggle.
 */
using System;
using System.IO;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Search.Lucene.Indexers;
using ZenvaLix.Search.Lucene.Indexes;
using ZenvaLix.Search.Lucene.Toggle;

namespace ZenvaLix.Search.Lucene
{
    public class SearchProvider : ISearchProvider, IIndexToggle
    {
        static ISettings _settings;

        static readonly Lazy<FileBackedToggle> Toggle =
            new Lazy<FileBackedToggle>(() => new FileBackedToggle(AbsolutePath(_settings.BasePath)));

        [Mandatory]
        public ILocalizationContext LocalizationContext { get; set; }

        [Mandatory]
        public ILoggingService Log { get; set; }

        [Mandatory]
        public ICultureClamp CultureClamp { get; set; }

        public SearchProvider(ISettings settings)
        {
            _settings = settings;
        }

        /// <summary>
        /// A relative base path such as "Index" becomes the application base directory combined
        /// with "Index". A rooted path is returned unchanged.
        /// </summary>
        protected static string AbsolutePath(string path)
        {
            if (Path.IsPathRooted(path))
            {
                return path;
            }
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
        }

        /// <summary>
        /// Points at the active side's folder, for example the base path plus "A".
        /// </summary>
        public Uri Location => new Uri(Path.Combine(AbsolutePath(_settings.BasePath), Toggle.Value.Active.ToString()));

        /// <summary>
        /// Searches read the active side.
        /// </summary>
        public IIndex<T> GetIndex<T>(Index<T> source) where T : class
        {
            // The active side is read once, here, when the index is built.
            var location = new IndexLocation().BaseUrl(AbsolutePath(_settings.BasePath)).Toggle(Toggle.Value.Active);
            return new DiskIndex<T>(location, source.Definition)
            {
                Fetcher = source.Fetcher, LocalizationContext = LocalizationContext, Log = Log, CultureClamp = CultureClamp
            };
        }

        public void WriteAndToggle(Action<IndexWriterFactory> action)
        {
            // Inside the callback Active has not flipped yet, so Active.Other() names the side
            // being rebuilt. The flip happens only after the action returns without throwing.
            Toggle.Value.WriteToInactiveAndToggle(uri =>
            {
                // Searchers still open on the side being rebuilt would go on reading its old files.
                LuceneClientRegistry.DisposeSide(Toggle.Value.Active.Other());
                var factory = new IndexWriterFactory(uri.LocalPath, LocalizationContext, Log);
                action.Invoke(factory);
            });
        }

        /// <summary>
        /// The factory is handed the active side and then, under the lock, the inactive side. The
        /// action therefore runs twice and must work on both folders.
        /// </summary>
        public void Write(Action<IndexWriterFactory> action)
        {
            Toggle.Value.WriteToActive(uri =>
            {
                var factory = new IndexWriterFactory(uri.LocalPath, LocalizationContext, Log);
                action.Invoke(factory);
            });
        }
    }
}
