/*
 * Builds the writer for one index and culture, deriving its on-disk location from a base path
 * whose last folder names the toggle side.
 */
using System;
using System.Globalization;
using System.IO;

namespace ZenvaLix.Search.Lucene.Indexers
{
    using ZenvaLix.Infrastructure.Globalization;
    using ZenvaLix.Infrastructure.Logging;
    using ZenvaLix.Search.Lucene.Indexes;
    using ZenvaLix.Search.Lucene.Toggle;

    public class IndexWriterFactory
    {
        private readonly ILocalizationContext _localizationContext;
        private readonly ILoggingService _log;
        private readonly string _basePath;

        public IndexWriterFactory(string basePath, ILocalizationContext localizationContext, ILoggingService log)
        {
            _basePath = basePath;
            _log = log;
            _localizationContext = localizationContext;
        }

        /// <summary>
        /// For a base path Indexes/A the location gets base URL Indexes and side A; a last folder
        /// that is no Side member, or a trailing separator leaving it empty, makes Enum.Parse
        /// throw.
        /// </summary>
        public virtual IIndexWriter GetWriter<T>(IIndex<T> index, CultureInfo culture)
        {
            if (culture == null)
            {
                // A null culture falls back to the localization context's current culture.
                culture = _localizationContext.CurrentCulture;
            }

            // The base path is the folder of one side, e.g. BasePath/A.
            var location = new IndexLocation()
                .BaseUrl(Path.GetDirectoryName(_basePath))
                .Toggle((Side)Enum.Parse(typeof(Side), Path.GetFileName(_basePath)))
                .Index((NonGeneric.IIndex)index)
                .Culture(culture);
            return new DiskIndexWriter(index.Definition, location);
        }

        public virtual IIndexWriter GetWriter(object index, CultureInfo culture)
        {
            // Looks up a public GetWriter by the runtime types of both arguments and invokes it; a
            // null culture throws here, since this overload does not replace it.
            var writeMethod = GetType().GetMethod("GetWriter", new[] { index.GetType(), culture.GetType() }) ?? throw new InvalidOperationException("Failed to find the GetWriter method for this index type: " + index.GetType().FullName);
            return (IIndexWriter)writeMethod.Invoke(this, new object[] { index, culture });
        }
    }
}
