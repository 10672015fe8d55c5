/*
 * Maps a property whose value is exactly the empty string to null.
 */
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Search.Indexers.PropertyValueConverters
{
    public class EmptyStringValuePropertyValueConverter : IPropertyValueConverter
    {
        public bool Supports(IProperty property)
        {
            var value = property.GetValue();
            if (value == null) return false;

            // Whitespace such as " " and non-string values return false.
            return value is string && value.ToString() == string.Empty;
        }

        public object Convert(IProperty property)
        {
            return null;
        }
    }
}
