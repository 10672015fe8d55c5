/*
 * Provides guard clauses written as Guard.Against.Check(...). Against returns a fresh Guard that
 * serves only as the receiver for the extension methods. Each method throws when its condition
 * holds and otherwise returns without effect.
 */
using System;

namespace ZenvaLix.Infrastructure
{
    /// <summary>
    /// Guard
    /// </summary>
    public class Guard
    {
        public static Guard Against
        {
            get { return new Guard(); }
        }
    }

    public static class ExceptionExtensions
    {
        public static void Null<T>(this Guard guard, T obj, string message) where T : class
        {
            // Throws NullReferenceException, not ArgumentNullException.
            if (obj == null)
                throw new NullReferenceException(message);
        }
        public static void Null<T>(this Guard guard, T? obj, string message) where T : struct
        {
            // The nullable overload treats a nullable struct without a value as null.
            if (!obj.HasValue)
                throw new NullReferenceException(message);
        }
        public static void NullArgument<T>(this Guard guard, T obj) where T : class
        {
            // The default message names only the type, e.g. "Argument of type String cannot be
            // null."
            NullArgument(guard, obj, string.Format("Argument of type {0} cannot be null.", typeof(T).Name));
        }

        public static void NullArgument<T>(this Guard guard, T obj, string message) where T : class
        {
            // Throws ArgumentException, not ArgumentNullException.
            if (obj == null)
                throw new ArgumentException(message);
        }

        public static void InvalidOperation(this Guard guard, bool invalid, string message)
        {
            if (invalid)
                throw new InvalidOperationException(message);
        }

        public static void MissingStartingSlash(this Guard guard, string s)
        {
            // A null string throws NullReferenceException from StartsWith before the check.
            if (!s.StartsWith("/"))
                throw new ArgumentException("Argument must start with a '/'.");
        }
    }
}
