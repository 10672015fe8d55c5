/*
 * Type checks and boxed bounds for range matching. IsNumericOrDateTime classifies a type by its
 * TypeCode, unwrapping Nullable<T>; IsDictionary and IsList recognise collection shapes;
 * GetTypeMaxValue and GetTypeMinValue return a supported type's bounds as a boxed value, recursing
 * into a list's element type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.Search.Extensions
{
    public static class TypeExtensions
    {
        /// <summary>
        /// Char, Boolean and String are absent, so those types never count as numeric.
        /// </summary>
        private static readonly TypeCode[] NumericTypesAndDateTime = {TypeCode.Byte, TypeCode.SByte, TypeCode.UInt16, TypeCode.UInt32, TypeCode.UInt64, TypeCode.Int16, TypeCode.Int32, TypeCode.Int64, TypeCode.Single, TypeCode.Double, TypeCode.Decimal, TypeCode.DateTime};

        public static bool IsNumericOrDateTime(this Type type)
        {
            // Enums report their underlying type's code, so an int-backed enum counts as numeric;
            // Nullable<T>, Guid and classes report Object.
            var typeCode = Type.GetTypeCode(type);

            // Every path inside returns, so the loop runs at most once and acts as a single check.
            while (!NumericTypesAndDateTime.Contains(typeCode))
            {
                if (typeCode == TypeCode.Object)
                {
                    // Nullable<T> is judged by T, so int? and DateTime? are accepted while every
                    // other Object-coded type is rejected.
                    if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
                        return type.GetGenericArguments()[0].IsNumericOrDateTime();

                    return false;
                }

                return false;
            }

            return true;
        }

        public static bool IsDictionary(this Type type)
        {
            // Anything implementing non-generic IDictionary matches, which covers Dictionary<,>;
            // otherwise only the IDictionary<,> interface type itself matches.
            return typeof(IDictionary).IsAssignableFrom(type) ||
                   type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IDictionary<,>);
        }

        public static bool IsList(this Type type)
        {
            // Arrays and List<T> match through non-generic IList; the generic checks also accept
            // the IList<> interface type itself.
            return typeof(IList).IsAssignableFrom(type) || 
                   type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(List<>) || 
                   type.GetGenericTypeDefinition() == typeof(IList<>));
        }

        /// <summary>
        /// Returns the boxed maximum for int, short, long, float, double, decimal and DateTime,
        /// nullable or not; other types, byte and uint included, throw NotSupportedException.
        /// </summary>
        public static object GetTypeMaxValue(this Type type)
        {
            switch (type)
            {
                case Type t when t == typeof(int) || t == typeof(int?):
                    return int.MaxValue;

                case Type t when t == typeof(short) || t == typeof(short?):
                    return short.MaxValue;

                case Type t when t == typeof(long) || t == typeof(long?):
                    return long.MaxValue;

                case Type t when t == typeof(float) || t == typeof(float?):
                    return float.MaxValue;

                case Type t when t == typeof(double) || t == typeof(double?):
                    return double.MaxValue;

                case Type t when t == typeof(decimal) || t == typeof(decimal?):
                    return decimal.MaxValue;

                case Type t when t == typeof(DateTime) || t == typeof(DateTime?):
                    return DateTime.MaxValue;

                // A list is bounded by its first generic argument, so List<decimal?> gives
                // decimal.MaxValue; the list type must be generic.
                case Type t when IsList(t):
                    return GetTypeMaxValue(t.GetGenericArguments()[0]);
            }

            throw new NotSupportedException($"The type {type} is not supported for range matching");
        }

        /// <summary>
        /// Same cases as GetTypeMaxValue with minimum values, so DateTime? gives DateTime.MinValue.
        /// </summary>
        public static object GetTypeMinValue(this Type type)
        {
            switch (type)
            {
                case Type t when t == typeof(int) || t == typeof(int?):
                    return int.MinValue;

                case Type t when t == typeof(short) || t == typeof(short?):
                    return short.MinValue;

                case Type t when t == typeof(long) || t == typeof(long?):
                    return long.MinValue;

                case Type t when t == typeof(float) || t == typeof(float?):
                    return float.MinValue;

                case Type t when t == typeof(double) || t == typeof(double?):
                    return double.MinValue;

                case Type t when t == typeof(decimal) || t == typeof(decimal?):
                    return decimal.MinValue;
                
                case Type t when t == typeof(DateTime) || t == typeof(DateTime?):
                    return DateTime.MinValue;

                case Type t when IsList(t):
                    return GetTypeMinValue(type.GetGenericArguments()[0]);
            }

            throw new NotSupportedException($"The type {type} is not supported for range matching");
        }
    }
}
