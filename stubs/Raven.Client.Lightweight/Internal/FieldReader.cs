// Part of the RavenDB client stand-in: reads query fields from a stored document. A field is found
// by name anywhere in the document, nested documents and dictionaries included (so "Rating" covers a
// product and its variants, a price group name finds Prices[name], a property name finds
// Properties[culture][name]); arrays give one value per item. "X_Range" reads the numbers of X.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Raven.Client.Internal
{
    internal static class FieldReader
    {
        const string RangeSuffix = "_Range";

        public static IList<JValue> Values(JToken document, string field)
        {
            var values = new List<JValue>();
            var container = document as JContainer;
            if (container != null)
            {
                foreach (var property in container.Descendants().OfType<JProperty>().Where(x => x.Name == field))
                {
                    Collect(property.Value, values);
                }
            }

            if (values.Count == 0 && field.EndsWith(RangeSuffix, StringComparison.Ordinal))
            {
                return Values(document, field.Substring(0, field.Length - RangeSuffix.Length));
            }

            return values;
        }

        static void Collect(JToken token, IList<JValue> values)
        {
            var value = token as JValue;
            if (value != null)
            {
                if (value.Type != JTokenType.Null && value.Type != JTokenType.Undefined)
                    values.Add(value);
                return;
            }

            var array = token as JArray;
            if (array != null)
            {
                foreach (var item in array)
                    Collect(item, values);
            }
        }

        /// <summary>
        /// The text of a value as it is matched and counted.
        /// </summary>
        public static string Term(JValue value)
        {
            return Term(value.Value);
        }

        public static string Term(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case string s:
                    return s;
                case bool b:
                    return b ? "true" : "false";
                case double _:
                case float _:
                case decimal _:
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
                case DateTime d:
                    return d.ToString("o", CultureInfo.InvariantCulture);
                case DateTimeOffset o:
                    return o.ToString("o", CultureInfo.InvariantCulture);
                case IConvertible c when IsIntegral(value):
                    return Convert.ToInt64(c, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        public static double? Number(JValue value)
        {
            if (value.Type == JTokenType.Integer || value.Type == JTokenType.Float)
                return Convert.ToDouble(value.Value, CultureInfo.InvariantCulture);
            return null;
        }

        static bool IsIntegral(object value)
        {
            return value is int || value is long || value is short || value is byte || value is sbyte ||
                   value is uint || value is ulong || value is ushort || value is System.Numerics.BigInteger;
        }
    }
}
