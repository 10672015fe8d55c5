using System.Collections.Generic;
using System.Linq;
using Umbraco.Core.Composing;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Umbraco8
{
    /// <summary>
    /// The shop's languages are the host's: each as its name and culture, the same shape the save and delete pipelines
    /// get from RegisterUmbracoEvents.
    /// </summary>
    public class LanguageService : ILanguageService
    {
        public virtual IList<Language> GetAllLanguages()
        {
            return Current.Services.LocalizationService.GetAllLanguages()
                .Select(language => new Language(language.ToString(), language.CultureInfo.Name))
                .ToList();
        }
    }
}
