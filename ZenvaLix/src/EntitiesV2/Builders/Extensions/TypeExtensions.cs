/*
 * Adds a Type extension that checks whether the type's interfaces, including inherited ones,
 * contain TInterface exactly.
 */
using System;
using System.Linq;

namespace ZenvaLix.EntitiesV2.Builders.Extensions
{
    public static class TypeExtensions
    {
        public static bool Implements<TInterface>(this Type type)
        {
            var @interface = type.GetInterfaces().FirstOrDefault(x => x == typeof(TInterface));

            return @interface != null;
        }
    }
}
