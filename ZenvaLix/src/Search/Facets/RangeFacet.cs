/*
 * A numeric range parsed from a label such as "0,5-0,9" or "(10 - 20)": the constructor parses or
 * throws, TryParseLabel reports failure instead, and both rewrite the label into a normalised
 * form.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ZenvaLix.Search.Facets
{
    public class Range
    {
        public string Label { get; set; }
        public double From { get; set; }
        public double To { get;  set; }

        /// <summary>
        /// Throws ArgumentException when the label does not parse; the stored Label is the
        /// rewritten one, not the input.
        /// </summary>
        public Range(string label)
        {
            if (TryParseLabel(label, out var range))
            {
                From = range.From;
                To = range.To;
                Label = range.Label;
            }
            else
            {
                throw new System.ArgumentException("Range label format is incorrect.");
            }
        }

        /// <summary>
        /// Leaves From and To at zero and Label null for callers that set them directly.
        /// </summary>
        public Range() { }

        public static bool TryParseLabel(string label, out Range range)
        {
            // Accepts optional parentheses and spaces and non-negative numbers only, with comma or
            // dot decimals normalised to a dot and parsed invariantly; From is not required to be
            // below To.
            var regex = Regex.Match(label.Trim(), @"^[(]?\s*([0-9]+([,.][0-9]+)?)\s*[-]\s*([0-9]+([,.][0-9]+)?)\s*[)]?$"); //(0,5-0,9)
            if (regex.Success)
            {
                range = new Range
                {
                    From = double.Parse(regex.Groups[1].Value.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture),
                    To = double.Parse(regex.Groups[3].Value.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture),
                };
                // Rebuilt from the parsed numbers with the current culture, so "(0,5-0,9)" becomes
                // "0.5 - 0.9" under invariant formatting.
                range.Label = $"{range.From} - {range.To}";
                return true;
            }

            range = null;
            return false;
        }
    }
}
