/*
 * Accepts every property, whatever its type or value, and returns the raw value unchanged,
 * including null.
 */
using System;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Search.Indexers.PropertyValueConverters
{
    public class DefaultPropertyValueConverter : IPropertyValueConverter
    {
        public bool Supports(IProperty property)
        {
            return true;
        }

        public object Convert(IProperty property)
        {
            return property.GetValue();
        }
    }
}
