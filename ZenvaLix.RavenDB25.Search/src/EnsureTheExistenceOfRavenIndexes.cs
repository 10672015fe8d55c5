/*
 * Runs the save pipeline once for each language the language service returns, and does this at
 * most once per process. A static flag and a static lock make every instance share that single
 * run. Callers such as the faceted search invoke it before they query.
 */
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Indexes;
using Raven.Client.Linq;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Pipelines;
using ZenvaLix.Infrastructure;
using ZenvaLix.Search.Indexers;
using ZenvaLix.Search.Indexes;
using ZenvaLix.Search.Slugs;

namespace ZenvaLix.RavenDB25.Search
{
    public class EnsureTheExistenceOfRavenIndexes : IEnsureTheExistenceOfRavenIndexes
    {
        private static readonly object Lock = new object();
        /// <summary>
        /// The flag is static, so it is shared by all instances in the process and not by each
        /// instance separately.
        /// </summary>
        private static bool _notYetRun = true;
        private readonly IPipeline<Language> _saveLanguagePipeline;
        private readonly ILanguageService _languageService;

        public EnsureTheExistenceOfRavenIndexes(IPipeline<Language> saveLanguagePipeline, ILanguageService languageService)
        {
            _saveLanguagePipeline = saveLanguagePipeline;
            _languageService = languageService;
        }

        public void EnsureExistenceOfIndexes()
        {
            // Double-checked: the flag is cleared once the work has ended, so concurrent calls wait
            // on the lock until the indexes exist, and a failure in the pipeline is not retried on later calls.
            if (_notYetRun)
            {
                lock (Lock)
                {
                    if (_notYetRun)
                    {
                        try
                        {
                            CreateIndexesIfNecessary();
                        }
                        finally
                        {
                            _notYetRun = false;
                        }
                    }
                }
            }
        }

        private void CreateIndexesIfNecessary()
        {
            // The pipeline runs one language at a time. If it throws for one language, the
            // remaining languages are skipped and the exception reaches the caller that started
            // the run.
            foreach (var language in _languageService.GetAllLanguages())
            {
               _saveLanguagePipeline.Execute(language);
            }
        }
    }
}
