using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Lucene.Net.Documents;

namespace ZenvaLix.Search.Lucene.Serialization
{
    /// <summary>
    /// The fields each kind of value becomes, in the forms the Deserializer and the searches read: text, Guids, bools,
    /// dates (DateTools) and enums (their number) as exact strings, numbers as numeric fields, lists as one field per
    /// item, dictionaries and variant properties by key.
    /// </summary>
    public partial class Serializer
    {
        private IEnumerable<Field> WrapValue(string fieldName, object value, Field.Store store)
        {
            switch (value)
            {
                case null:
                    return Enumerable.Empty<Field>();
                case string text:
                    return WrapString(fieldName, text, store);
                case decimal number:
                    return WrapDecimal(fieldName, number, store);
                case int _:
                case short _:
                case long _:
                    return WrapNumericType(fieldName, value, store);
                case double number:
                    return new Field[] { new DoubleField(fieldName, number, store) };
                case float number:
                    return new Field[] { new SingleField(fieldName, number, store) };
                case DateTime date:
                    return WrapString(fieldName, DateTools.DateToString(date, DateResolution.MILLISECOND), store);
                case Enum _:
                    return WrapString(fieldName, Convert.ToInt32(value).ToString(CultureInfo.InvariantCulture), store);
                case IDictionary dictionary:
                    return WrapDictionary(fieldName, dictionary, store);
                // A variant's property is indexed under its own name, so variants' values are found and counted there.
                case KeyValuePair<string, object> property:
                    return WrapProperty(property.Key, property.Value, store);
                case IEnumerable values:
                    return values.Cast<object>().SelectMany(item => WrapValue(fieldName, item, store)).ToList();
                default:
                    return WrapString(fieldName, Convert.ToString(value, CultureInfo.InvariantCulture), store);
            }
        }

        /// <summary>
        /// User-defined values come as text: a field defined as a list of strings takes the '|'-separated values of a
        /// multi-select, one defined as another simple type takes the value converted to it.
        /// </summary>
        private IEnumerable<Field> WrapProperty(string name, object value, Field.Store store)
        {
            var type = _indexDefinition.GetFieldDefinition(name)?.Type;
            if (value is string text && type != null)
            {
                var target = Nullable.GetUnderlyingType(type) ?? type;
                if (typeof(IEnumerable<string>).IsAssignableFrom(target) && target != typeof(string))
                {
                    return WrapValue(name, SplitEnumMultiValue(text), store);
                }
                if (target != typeof(object) && !target.IsEnum && typeof(IConvertible).IsAssignableFrom(target))
                {
                    return WrapValue(name, Convert.ChangeType(text, target, CultureInfo.InvariantCulture), store);
                }
            }
            return WrapValue(name, value, store);
        }
    }
}
