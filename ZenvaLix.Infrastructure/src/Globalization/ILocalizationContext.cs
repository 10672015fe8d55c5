/*
 * Contract exposing the current culture, its code and a default culture.
 */
using System.Globalization;

namespace ZenvaLix.Infrastructure.Globalization
{
    public interface ILocalizationContext
    {
        string CurrentCultureCode { get; }
        CultureInfo CurrentCulture { get; }
        CultureInfo DefaultCulture { get; }
    }
}
