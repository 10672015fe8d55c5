/*
 * Finds formatter classes by reflection once, in the static constructor, and keeps one shared
 * instance of each. A type qualifies when it is a concrete class that implements the formatter
 * interface and whose namespace starts with this one. Each instance is keyed by its class name
 * with "Formatter" removed. Get picks the key by walking the expression's type and its base types,
 * and for a lambda it uses the body's type instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2.Builders.Extensions;
using System.Linq.Expressions;

namespace ZenvaLix.EntitiesV2.Builders
{
    internal static class ExpressionFormatterFactory
    {
        /// <summary>
        /// Maps a key such as "MethodCallExpression" to the single instance returned for every
        /// matching call.
        /// </summary>
        private static readonly Dictionary<string, IExpressionFormatter> _formatters;

        static ExpressionFormatterFactory()
        {
            _formatters = new Dictionary<string, IExpressionFormatter>();

            var formatters = FindFormatters();

            foreach (var formatter in formatters)
            {
                // For example, MethodCallExpressionFormatter becomes "MethodCallExpression". If
                // two classes end up with the same key, Add throws, the static constructor fails,
                // and the type cannot be used after that.
                _formatters.Add(formatter.Name.Replace("Formatter", string.Empty), (IExpressionFormatter)Activator.CreateInstance(formatter));
            }
        }

        private static IEnumerable<Type> FindFormatters()
        {
            var currentType = typeof(ExpressionFormatterFactory);

            var types = currentType.Assembly.GetTypes();

            return types.Where(t => 
                t.Namespace != null && 
                t.Namespace.StartsWith(currentType.Namespace) &&
                t.Implements<IExpressionFormatter>() &&
                t.IsClass && 
                !t.IsAbstract);
        }

        public static IExpressionFormatter Get(Expression expression)
        {
            string name = FindName(expression.GetType());

            // For x => x.Foo(), the key comes from the body (MethodCallExpression), so the lambda
            // wrapper itself never needs a formatter.
            if (expression is LambdaExpression)
            {
                name = FindName(((LambdaExpression)expression).Body.GetType());
            }

            if (!_formatters.ContainsKey(name))
            {
                throw new ArgumentException(string.Format("Cannot find a formatter for {0}. Searched for '{1}'", 
                    expression.GetType().FullName, 
                    name));
            }

            return _formatters[name];
        }

        private static string FindName(Type type)
        {
            // Walking base types lets a derived expression type find its parent's formatter, and
            // the first match wins.
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (_formatters.ContainsKey(t.Name))
                {
                    return t.Name;
                }
            }

            // With no match, this falls back to the type's own name, so Get throws and reports
            // that name.
            return type.Name;
        }
    }
}
