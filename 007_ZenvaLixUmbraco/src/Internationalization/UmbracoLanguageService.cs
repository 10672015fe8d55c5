using System.Collections.Generic;
using umbraco.cms.businesslogic.language;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Internationalization;

namespace ZenvaLix.Umbraco.Internationalization
{
    /// <summary>
    /// Maps each language configured in Umbraco to a store Language, taking the friendly name as
    /// display name and the culture alias as culture code.
    /// </summary>
    public class UmbracoLanguageService : ILanguageService
    {
        public IList<ZenvaLix.EntitiesV2.Language> GetAllLanguages()
        {
            List<ZenvaLix.EntitiesV2.Language> languages = new List<ZenvaLix.EntitiesV2.Language>();
            // Result keeps Umbraco's order; if none are configured, an empty list is returned.
            foreach (var item in umbraco.cms.businesslogic.language.Language.getAll)
            {
                ZenvaLix.EntitiesV2.Language ucLanguage = new ZenvaLix.EntitiesV2.Language(item.FriendlyName, item.CultureAlias);
                languages.Add(ucLanguage);
            }
            return languages;
        }
    }
}
