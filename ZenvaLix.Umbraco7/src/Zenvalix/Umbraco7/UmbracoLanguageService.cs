/*
 * Lists every Umbraco language as a ZenvaLix Language of friendly name and culture alias, in the
 * order Umbraco returns them; the method is virtual so a subclass can replace the source.
 */
namespace ZenvaLix.Umbraco7{
    using System.Collections.Generic;
    using System.Linq;
    using ZenvaLix.Infrastructure.Globalization;

    public class UmbracoLanguageService : ILanguageService
    {
        public virtual IList<Language> GetAllLanguages()
        {
            return umbraco.cms.businesslogic.language.Language.GetAllAsList()
                               .Select( language => new Language(language.FriendlyName, language.CultureAlias))
                               .ToList();
        }
    }
}
