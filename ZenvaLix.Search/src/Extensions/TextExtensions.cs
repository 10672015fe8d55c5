using System;

namespace ZenvaLix.Extensions
{
    public static class TextExtensions
    {
        public static bool HasValue(this string value)
        {
            return !string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Counts the positions where the two strings differ, plus the difference in length, so
        /// "en-GB" is nearer to "en-US" (2) than "da-DK" is (4).
        /// </summary>
        public static int SimpleDistance(this string value, string other)
        {
            var distance = Math.Abs(value.Length - other.Length);
            for (var i = 0; i < Math.Min(value.Length, other.Length); i++)
            {
                if (value[i] != other[i])
                {
                    distance++;
                }
            }
            return distance;
        }
    }
}
