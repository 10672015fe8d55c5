/*
 * Returns the instance it is given, or builds one from the factory when it is null. Nothing is
 * stored here, so callers must assign the result back.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using SubSonic.Schema;

namespace ZenvaLix.Entities
{
    internal static class LazyLoader
    {
        internal static T Load<T>(T instance, Func<T> expression) where T : class
        {
            if (instance == null)
            {
                instance = expression();
            }

            return instance;
        }
    }
}
