/*
 * Looks up a key's text in the global "Admin" resources for the given culture.
 */
using System.Globalization;
using System.Web;

namespace ZenvaLix.Web.Api.Services.Delete.Settings.Catalog
{
    internal static class Helpers
    {
        public static string GetLocalizedResourceText(string key, CultureInfo culture)
        {
            var resource = HttpContext.GetGlobalResourceObject("Admin", key, culture);
            if (resource == null)
            {
                // With no resource found, the key itself is returned, so callers never get null.
                return key;
            }

            return resource.ToString();
        }
    }
}
