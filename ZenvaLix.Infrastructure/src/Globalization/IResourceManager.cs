using System.Globalization;

namespace ZenvaLix.Infrastructure.Globalization
{
    /// <summary>
    /// Looks up localized text by resource and key, optionally for a given culture.
    /// </summary>
    public interface IResourceManager
    {
        string GetLocalizedText(string resource, string key);

        string GetLocalizedText(CultureInfo culture, string resource, string key);

        /// <summary>
        /// The file name of the icon a name stands for, in the current culture.
        /// </summary>
        string GetLocalizedIcon(string icon);
    }
}
