/*
 * Encodes a decimal as a fixed-width string whose ordinal order follows numeric order, and decodes
 * it back. FormatDecimal pads to 28 integer and 28 fraction digits and prefixes "n" for negative
 * values or "p" for the rest, so every negative sorts first. For negatives it also replaces each
 * digit d with 9-d, so larger magnitudes sort earlier. ParseDecimal reverses the prefix and the
 * digit swap.
 */
using System;
using System.Threading;

namespace ZenvaLix.Search.Lucene
{
    public static class DecimalFormatter
    {
        public static readonly String NUMBER_FORMATTER = "0000000000000000000000000000.0000000000000000000000000000";

        public static string FormatDecimal(this decimal x)
        {
            string valueToWrite = x.ToString(NUMBER_FORMATTER);

            if (valueToWrite.StartsWith("-"))
            {
                valueToWrite = InvertNegativeDouble("n" + valueToWrite.Substring(1));
            }
            else
            {
                valueToWrite = "p" + valueToWrite;
            }

            // Both directions use the current thread's culture separator, so a string must be
            // parsed under a culture with the same separator it was written with.
            return valueToWrite.Replace(Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator, "d");

        }

        private static String InvertNegativeDouble(string negativeDouble)
        {
            string result = "";

            foreach (char c in negativeDouble)
            {
                if (c >= 48 && c <= 57)
                {
                    result += (57 - c).ToString();
                }
                else
                {
                    result += c.ToString();
                }
            }
            return result;
        }

        public static decimal ParseDecimal(this string x)
        {
            string valueToParse = x.StartsWith("n") ? InvertNegativeDouble("-" + x.Substring(1)) : x.Substring(1);

            valueToParse = valueToParse.Replace("d",
                Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);

            return Convert.ToDecimal(valueToParse);
        }
    }
}
