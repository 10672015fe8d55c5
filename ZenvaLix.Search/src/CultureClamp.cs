/*
 * Resolves which culture a search runs in. A caller's culture is kept as given. Otherwise the
 * localization context's current culture is used if the language service lists its exact code, and
 * failing that, the listed language ranked nearest to it. Both lookups query the language
 * service's full list on each call.
 */
using System;
using System.Globalization;
using System.Linq;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Search
{
    public class CultureClamp : ICultureClamp
    {
        public CultureClamp(ILocalizationContext localizationContext, ILanguageService languageService)
        {
            LocalizationContext = localizationContext;
            LanguageService = languageService;
        }

        public ILocalizationContext LocalizationContext { get; set; }
        public ILanguageService LanguageService { get; set; }

        public virtual CultureInfo CultureWithDefault(CultureInfo culture)
        {
            // This throws InvalidOperationException only when culture is null and the language
            // service returns no languages, because the closest-relative step picks something from
            // any non-empty list.
            return
                culture ??
                MaybeExistingLanguage(LocalizationContext.CurrentCulture) ??
                MaybeClosestRelative(LocalizationContext.CurrentCulture) ??
                throw new InvalidOperationException();
        }

        protected virtual CultureInfo MaybeClosestRelative(CultureInfo culture)
        {
            var cultureName = culture?.Name ?? "";

            var languages = LanguageService.GetAllLanguages();

            // Languages are ranked by SimpleDistance to the current culture's name, with the
            // lowest first; ties keep the service's order because OrderBy is stable.
            var relativeLanguage = languages
                .OrderBy(l => l.CultureCode.SimpleDistance(cultureName))
                .FirstOrDefault();

            return relativeLanguage != null
                ? CultureInfo.GetCultureInfo(relativeLanguage.CultureCode)
                : null;
        }

        protected virtual CultureInfo MaybeExistingLanguage(CultureInfo culture)
        {
            if (culture == null)
            {
                return null;
            }

            // The codes are compared with ==, so the match is ordinal and case-sensitive: "en-us"
            // does not match a listed "en-US".
            return LanguageService.GetAllLanguages().Any(l => l.CultureCode == culture.Name)
                ? culture
                : null;
        }
    }
}
