/*
 * Lists every language configured in Umbraco as ZenvaLix Language values carrying the friendly
 * name and culture alias, the same pair the language event handlers send to the pipelines.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Umbraco7
{
    public class UmbracoLanguageService : ILanguageService
    {
        public virtual IList<Language> GetAllLanguages()
        {
            return umbraco.cms.businesslogic.language.Language.GetAllAsList().Select(
                language => new Language(language.FriendlyName, language.CultureAlias))
                .ToList();
        }
    }
}
