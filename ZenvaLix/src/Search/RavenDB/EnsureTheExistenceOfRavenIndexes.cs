/*
 * Runs index setup at most once per process by passing each language from the language service
 * through the save-language pipeline. A static flag and lock guard this work, so every instance
 * shares a single run. Later calls return at once, and so do calls made after a failed run.
 */
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Search.RavenDB
{
    public class EnsureTheExistenceOfRavenIndexes : IEnsureTheExistenceOfRavenIndexes
    {
        /// <summary>
        /// Static, so the once-only rule spans all instances in the AppDomain, not each object.
        /// </summary>
        private static bool _notYetRun = true;
        private static readonly object Lock = new object();
        private readonly IPipeline<Language> _saveLanguagePipeline;
        private readonly ILanguageService _languageService;

        public EnsureTheExistenceOfRavenIndexes(IPipeline<Language> saveLanguagePipeline, ILanguageService languageService)
        {
            _saveLanguagePipeline = saveLanguagePipeline;
            _languageService = languageService;
        }

        public void EnsureExistenceOfIndexes()
        {
            // This unlocked check lets calls after the first run return without taking the lock.
            if (_notYetRun)
            {
                lock (Lock)
                {
                    // Checked again under the lock because another thread may have finished the
                    // run while this one waited.
                    if (_notYetRun)
                    {
                        // The flag is cleared once the work has ended, so concurrent calls wait on
                        // the lock until the indexes exist; if creation throws, no later call retries it.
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

        /// <summary>
        /// If the language service returns no languages, the pipeline never runs, yet the flag is
        /// still cleared.
        /// </summary>
        private void CreateIndexesIfNecessary()
        {
            foreach (var language in _languageService.GetAllLanguages())
            {
                _saveLanguagePipeline.Execute(language);
            }
        }
    }
}
