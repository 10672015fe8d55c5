using System;
using System.Linq;

namespace ZenvaLix.Search
{
    /// <summary>
    /// Each method returns its first argument unchanged, so in plain code a call equals its input.
    /// Only the expression tree holding the call carries the match kind and its extra arguments.
    /// </summary>
    public static class Match
    {
        /// <summary>
        /// Performs a literal query. Literal queries differ from FullText queries
        /// in analysis and matching behavior.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="input"></param>
        /// <returns></returns>
        /// <example>
        /// _repository.Products.Where(x => x["brand"] == Match.Literal("Lense")
        /// </example>
        public static T Literal<T>(T input)
        {
            return input;
        }

        /// <summary>
        /// Boost is read only from the expression tree; the value returned is still input.
        /// </summary>
        public static T Literal<T>(T input, float boost)
        {
            return input;
        }

        /// <summary>
        /// Distance is the allowed edit distance; it is carried only by the expression tree.
        /// </summary>
        public static T Fuzzy<T>(T input, uint distance)
        {
            return input;
        }

        public static T Fuzzy<T>(T input, uint distance, float boost)
        {
            return input;
        }

        /// <summary>
        /// Performs a wildcard query. * matches zero or more characters
        /// while ? matches a single character. Both wildcard queries and 
        /// other types of multi-term queries can result is high memory
        /// consumption, you may want to limit the usage of these.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="input"></param>
        /// <returns></returns>
        public static T Wildcard<T>(T input)
        {
            return input;
        }

        public static T Wildcard<T>(T input, float boost)
        {
            return input;
        }

        /// <summary>
        /// Performs a range query, with min value and max value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <returns></returns>
        /// <example>
        /// _repository.Products.Where(x => x["price"] == Match.Range(0, 2000));
        /// </example>
        public static T Range<T>(T minValue, T maxValue)
        {
            // Only minValue comes back, so evaluated directly a range behaves like an equality
            // with its lower bound.
            return minValue;
        }

        public static T Range<T>(T minValue, T maxValue, float boost)
        {
            return minValue;
        }

        /// <summary>
        /// includeMin and includeMax choose inclusive or exclusive bounds; they mean something only
        /// inside a query expression.
        /// </summary>
        public static T Range<T>(T minValue, T maxValue, bool includeMin, bool includeMax)
        {
            return minValue;
        }

        public static T Range<T>(T minValue, T maxValue, bool includeMin, bool includeMax, float boost)
        {
            return minValue;
        }

        /// <summary>
        /// Determines whether the input string uses an analyzer and query to perform
        /// a proper full text query.
        /// 
        /// The settings specified on the field index definition determines whether 
        /// payloads are retained. If search is done in a language different from the way
        /// the index work, a raw query is used instead.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string FullText(string input)
        {
            // Slop 0 means the phrase must match exactly.
            return FullText(input, 0);
        }

        /// <summary>
        /// Determines whether the input string uses an analyzer and query to perform
        /// a proper full text query. The slop indicates how much a query is allowed to differ
        /// from the input and still be a match, for a phrase query.
        /// 
        /// The settings specified on the field index definition determines whether 
        /// payloads are retained. If search is done in a language different from the way
        /// the index work, a raw query is used instead.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="slop"></param>
        /// <returns></returns>
        public static string FullText(string input, uint slop)
        {
            return input;
        }
    }
}
