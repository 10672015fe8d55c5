using System.Globalization;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Extensions
{
    public static class ProductCultureExtensions
    {
        /// <summary>
        /// Display name for the product in the given culture, or its Name when that culture has
        /// none.
        /// </summary>
        public static string DisplayName(this Product entity, CultureInfo culture)
        {
            var description = entity.GetDescription(culture.ToString());
            var name = description != null ? description.DisplayName : null;
            return !string.IsNullOrWhiteSpace(name) ? name : entity.Name;
        }
    }
}
