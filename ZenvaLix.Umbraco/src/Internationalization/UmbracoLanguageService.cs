/*
 * Converts every language Umbraco's language store reports into the application's own Language
 * type, passing each one's friendly name and culture alias, so callers of ILanguageService never
 * touch Umbraco's types.
 */
using System.Collections.Generic;
using umbraco.cms.businesslogic.language;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Umbraco.Internationalization
{
    public class UmbracoLanguageService : ILanguageService
    {
        public IList<ZenvaLix.Infrastructure.Globalization.Language> GetAllLanguages()
        {
            // Each call builds a new list, so callers may change it freely; it stays empty when
            // Umbraco reports no languages.
            List<ZenvaLix.Infrastructure.Globalization.Language> languages = new List<ZenvaLix.Infrastructure.Globalization.Language>();
            foreach (var item in umbraco.cms.businesslogic.language.Language.getAll)
            {
                // The friendly name goes first and the culture alias second.
                ZenvaLix.Infrastructure.Globalization.Language ucLanguage = new ZenvaLix.Infrastructure.Globalization.Language(item.FriendlyName, item.CultureAlias);
                languages.Add(ucLanguage);
            }
            return languages;
        }
    }
}
