// Stands in for RavenDB's Raven.Abstractions.Indexing: index definitions as the code writes them,
// field indexing and sort options, and the number encoding used in range terms ("Dx12.5").
using System.Collections.Generic;
using System.Globalization;

namespace Raven.Abstractions.Indexing
{
    public enum FieldIndexing
    {
        Analyzed
    }

    public enum SortOptions
    {
        Double
    }

    /// <summary>
    /// An index as sent by PutIndex. The in-process store keeps it by name; queries read the
    /// document fields directly rather than running the map text.
    /// </summary>
    public class IndexDefinition
    {
        public IndexDefinition()
        {
            Analyzers = new Dictionary<string, string>();
            SortOptions = new Dictionary<string, SortOptions>();
        }

        public string Map { get; set; }

        public Dictionary<string, string> Analyzers { get; set; }

        public Dictionary<string, SortOptions> SortOptions { get; set; }
    }

    /// <summary>
    /// Numbers in range terms carry a type prefix: Dx (double), Fx (float), Lx (long), Ix (int).
    /// </summary>
    public static class NumberUtil
    {
        public static object StringToNumber(string number)
        {
            if (number == null || number.Length < 2)
                return null;

            var value = number.Substring(2);
            switch (number.Substring(0, 2))
            {
                case "Dx":
                    return double.Parse(value, CultureInfo.InvariantCulture);
                case "Fx":
                    return float.Parse(value, CultureInfo.InvariantCulture);
                case "Lx":
                    return long.Parse(value, CultureInfo.InvariantCulture);
                case "Ix":
                    return int.Parse(value, CultureInfo.InvariantCulture);
                default:
                    return null;
            }
        }

        internal static string NumberToString(object number)
        {
            switch (number)
            {
                case int i:
                    return "Ix" + i.ToString(CultureInfo.InvariantCulture);
                case long l:
                    return "Lx" + l.ToString(CultureInfo.InvariantCulture);
                case float f:
                    return "Fx" + f.ToString("R", CultureInfo.InvariantCulture);
                case double d:
                    return "Dx" + d.ToString("R", CultureInfo.InvariantCulture);
                case decimal m:
                    return "Dx" + ((double)m).ToString("R", CultureInfo.InvariantCulture);
                case short s:
                    return "Ix" + s.ToString(CultureInfo.InvariantCulture);
                default:
                    return null;
            }
        }
    }
}
