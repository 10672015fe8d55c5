using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Pipelines;

namespace ZenvaLix.RavenDB30.Search
{
    public class EnsureTheExistenceOfRavenIndexes : IEnsureTheExistenceOfRavenIndexes
    {
        private readonly IPipeline<Language> _saveLanguagePipeline;
        private readonly ILanguageService _languageService;

        private static bool _notYetRun = true;
        private static readonly object Lock = new object();

        public EnsureTheExistenceOfRavenIndexes(IPipeline<Language> saveLanguagePipeline, ILanguageService languageService)
        {
            _saveLanguagePipeline = saveLanguagePipeline;
            _languageService = languageService;
        }

        public void EnsureExistenceOfIndexes()
        {
            // Double-checked so that only the first caller ever saves the languages; the flag is
            // static, so this runs once per process. It is cleared once the work has ended, so
            // concurrent callers wait on the lock until the indexes exist.
            if (_notYetRun)
                lock (Lock)
                    if (_notYetRun) { try { CreateIndexesIfNecessary(); } finally { _notYetRun = false; } }
        }

        /// <summary>
        /// Saving each language through the pipeline is what builds that language's indexes.
        /// </summary>
        private void CreateIndexesIfNecessary()
        {
            var lanugages = _languageService.GetAllLanguages();
            foreach (Language language in lanugages)
            {
                _saveLanguagePipeline.Execute(language);
            }
        }
    }
}
