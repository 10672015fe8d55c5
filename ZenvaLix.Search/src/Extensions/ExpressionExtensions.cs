/*
 * Evaluates expression trees that need no parameters by wrapping them in a parameterless lambda,
 * compiling and invoking it, then coercing the result. IConvertible results go through
 * Convert.ChangeType, other values are cast. The OrDefault and Try variants swallow every
 * exception, so a tree using a lambda parameter, or a failed conversion, yields default.
 */
using System;
using System.Linq.Expressions;

namespace ZenvaLix.Search.Extensions
{
    public static class ExpressionExtensions
    {
        /// <summary>
        /// Returns false with output set to default on any failure, which lets callers tell a
        /// failure from a real default value.
        /// </summary>
        public static bool TryEvaluateExpressionOrDefault<TReturn>(this Expression expression, out TReturn output)
        {
            try
            {
                output = EvaluateExpression<TReturn>(expression);
                return true;
            }
            catch
            {
                output = default(TReturn);
                return false;
            }
        }

        public static TReturn EvaluateExpressionOrDefault<TReturn>(this Expression expression)
        {
            try
            {
                return EvaluateExpression<TReturn>(expression);
            }
            catch
            {
                return default(TReturn);
            }
        }

        /// <summary>
        /// Evaluates the expression and converts the value to type (or to the type a Nullable wraps),
        /// boxed; null when there is no expression or the value cannot be read as that type.
        /// </summary>
        public static object EvaluateExpressionOrDefault(this Expression expression, Type type)
        {
            try
            {
                var value = Expression.Lambda(expression).Compile().DynamicInvoke();
                // The Nullable target is unwrapped first, so a constant "42" with type int?
                // becomes boxed 42; a value that is not IConvertible is returned unchanged.
                return value is IConvertible ? Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type) : value;
            }
            catch
            {
                return null;
            }
        }

        private static TReturn EvaluateExpression<TReturn>(Expression expression)
        {
            var value = Expression.Lambda(expression).Compile().DynamicInvoke();
            if (value is IConvertible)
            {
                // An int 5 requested as string becomes "5"; typeof(TReturn) is used as is, so a
                // Nullable TReturn makes ChangeType throw, which the public wrappers turn into
                // default.
                return (TReturn)Convert.ChangeType(value, typeof(TReturn));
            }

            return (TReturn)value;
        }

        public static bool IsCalling<TMatch>(this MethodCallExpression e, Expression<Func<TMatch>> accessor)
        {
            var accessorCall = accessor.Body as MethodCallExpression;
            // Matches only on declaring type, method name and argument count, so any overload with
            // the same count also matches; false when the accessor body is not a method call.
            return accessorCall != null
                   && e.Method.DeclaringType == accessorCall.Method.DeclaringType
                   && e.Method.Name == accessorCall.Method.Name
                   && e.Arguments.Count == accessorCall.Arguments.Count;
        }
    }
}
