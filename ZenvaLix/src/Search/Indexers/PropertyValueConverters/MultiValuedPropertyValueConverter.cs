/*
 * Splits the value of one named field on a configured separator into trimmed items; the name and
 * separator come from the constructor.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Search.Indexers.PropertyValueConverters
{
    public class MultiValuedPropertyValueConverter : IPropertyValueConverter
    {
        private readonly string _fieldName;
        private readonly string _splitOn;

        public MultiValuedPropertyValueConverter(string fieldName, string splitOn)
        {
            _fieldName = fieldName;
            _splitOn = splitOn;
        }

        public bool Supports(IProperty property)
        {
            // Matches on the exact field name, case included.
            return property.GetDefinitionField().Name == _fieldName;
        }

        public object Convert(IProperty property)
        {
            if (property.GetValue() == null) return null;

            // For example, with separator ";" the value "a; b;;c" gives "a", "b", "c"; a null
            // value stays null.
            return property.GetValue().ToString()
                              .Split(new[] { _splitOn }, StringSplitOptions.RemoveEmptyEntries)
                              .Select(x => x.Trim())
                              .AsEnumerable();
        }
    }
}
