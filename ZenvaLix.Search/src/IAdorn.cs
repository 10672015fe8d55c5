using System.Collections.Generic;
using System.Globalization;

namespace ZenvaLix.Search
{
    /// <summary>
    /// Completes fetched items: once for the items shared by all cultures, and once per culture
    /// for that culture's copies.
    /// </summary>
    public interface IAdorn<T>
    {
        void Adorn(IEnumerable<T> items);
        void Adorn(IEnumerable<T> localizedItems, CultureInfo culture);
    }
}
