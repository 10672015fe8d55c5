/*
 * Turns dates, decimals and strings of unknown culture into culture-neutral text.
 * ConvertUnknownCultureStringToDecimal and ConvertUnknownCultureStringToDateTime parse a string by
 * trying several separator or culture readings in a fixed order, throwing FormatException when
 * none succeeds. The typed GetCultureNeutralValue overloads then format the parsed value. The
 * object overload chooses the path from the runtime type and dataTypeName.
 */
namespace ZenvaLix
{
    using System;
    using System.Globalization;

    internal static class TypeConversionHelpers
    {
        /// <summary>
        /// Converts to UTC before formatting with the "u" pattern (yyyy-MM-dd HH:mm:ssZ), so a
        /// value whose Kind is Local or Unspecified is shifted by the local offset.
        /// </summary>
        public static string GetCultureNeutralValue(DateTime value)
        {
            return value.ToUniversalTime().ToString("u");
        }

        /// <summary>
        /// The invariant culture writes "." as the decimal separator and no group separators, so
        /// 1234.5m gives "1234.5".
        /// </summary>
        public static string GetCultureNeutralValue(decimal value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Which of "," and "." appear decides the decimal separator. With only commas, each comma
        /// becomes a point and thousands grouping is not allowed, so "12,5" gives 12.5 and "1,234"
        /// gives 1.234; with neither, "1.234" also gives 1.234.
        /// </summary>
        public static decimal ConvertUnknownCultureStringToDecimal(string s)
        {
            decimal result;
            if (s.Contains(",") && s.Contains("."))
            {
                // Both separators are present, so it is either formatted the english way (123,456.78)
                // or the continental way (123.456,78).
                // The safest option is to handle it as english before we try it as continental.

                // Try the typical english.
                if (decimal.TryParse(s, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }
                // OK, that didn't work. Swap the separators to turn continental into english.
                s = s.Replace(",", "X");
                // Commas are already X at this point, so this step cannot clash with them;
                // "123.456,78" ends as "123,456.78", which the retry reads as 123456.78.
                s = s.Replace(".", ",");
                s = s.Replace("X", ".");
                // And see if that works.
                if (decimal.TryParse(s, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }
            }
            else if (s.Contains(","))
            {
                // Treat the comma as the decimal separator, as the invariant culture only uses "."
                s = s.Replace(",", ".");
                // And see if that works.
                if (decimal.TryParse(s, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }
            }
            else
            {
                // do normal culture invariant conversion
                if (decimal.TryParse(s, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }
            }

            // Reached when every parse in the chosen branch fails; the message shows s after any
            // separator replacement.
            throw new FormatException(string.Format("could not parse the value of '{0}' to a decimal value.", s));
        }

        public static DateTime ConvertUnknownCultureStringToDateTime(string s)
        {
            // Empty input yields DateTime.MinValue instead of throwing.
            if (string.IsNullOrEmpty(s))
            {
                return DateTime.MinValue;
            }

            // Cultures are tried in order and the first success wins, so en-GB only sees strings
            // the invariant culture rejects and en-US only those both reject; the current culture
            // is the last fallback.
            DateTime result;

            // First try culture neutral
            if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            {
                return result;
            }

            // try reverse formats
            if (DateTime.TryParse(s, new CultureInfo("en-GB"), DateTimeStyles.None, out result))
            {
                return result;
            }

            // try reverse formats
            if (DateTime.TryParse(s, new CultureInfo("en-US"), DateTimeStyles.None, out result))
            {
                return result;
            }

            // last try - in current culture
            if (DateTime.TryParse(s, out result))
            {
                return result;
            }

            throw new FormatException(string.Format("could not parse the value of '{0}' to a DateTime value.", s));
        }

        public static string GetCultureNeutralValue(object value, string dataTypeName)
        {
            if (value is DateTime)
            {
                return GetCultureNeutralValue((DateTime)value);
            }
            if (value is decimal)
            {
                return GetCultureNeutralValue((decimal)value);
            }
            if (value is string)
            {
                var sValue = value as string;
                if (string.IsNullOrEmpty(sValue))
                {
                    return sValue;
                }
                // Only "Number", "Date" and "DateTime" strings are reparsed, and a parse failure
                // escapes as FormatException; any other name falls through to ToString, which
                // returns the string unchanged.
                switch (dataTypeName)
                {
                    case "Number":
                        return GetCultureNeutralValue(ConvertUnknownCultureStringToDecimal(sValue));
                    case "Date":
                    case "DateTime":
                        {
                            var parseResult = ConvertUnknownCultureStringToDateTime(sValue);
                            return GetCultureNeutralValue(parseResult);
                        }
                }
            }
            return value.ToString();
        }
    }
}
