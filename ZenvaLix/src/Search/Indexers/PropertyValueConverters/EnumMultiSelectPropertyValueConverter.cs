/*
 * Turns an EnumMultiSelect property's pipe-separated value into a sequence of trimmed items.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Search.Indexers.PropertyValueConverters
{
    public class EnumMultiSelectPropertyValueConverter : IPropertyValueConverter
    {
        public bool Supports(IProperty property)
        {
            return property.GetDefinitionField().DataType.DefinitionName ==
                   "EnumMultiSelect";
        }

        public object Convert(IProperty property)
        {
            if (property.GetValue() == null) return null;

            // Empty entries are removed before trimming, so "Red| |Blue" gives "Red", "", "Blue"
            // while "Red||Blue" gives two items; the result is a lazy sequence.
            return property.GetValue().ToString()
                              .Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries)
                              .Select(x => x.Trim())
                              .AsEnumerable();
        }
    }
}
