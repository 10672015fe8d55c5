using System.Globalization;

namespace ZenvaLix.Search
{
    /// <summary>
    /// Chooses the culture a search runs in when the caller gives none (see CultureClamp).
    /// </summary>
    public interface ICultureClamp
    {
        CultureInfo CultureWithDefault(CultureInfo culture);
    }
}
