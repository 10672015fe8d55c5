/*
 * Lets a field chain mark a name or a selected member as suggestable by registering it on the
 * owning index definition, then returns the same field so the chain stays on it.
 */
using System;
using System.Linq.Expressions;
using ZenvaLix.Search.Models;

namespace ZenvaLix.Search.Extensions
{
    internal static class FieldDefinitionSuggestableExtensions
    {
        public static FieldDefinition<T> Suggestable<T>(this FieldDefinition<T> self, string name)
        {
            self.IndexDefinition.Suggestable(name);
            return self;
        }

        public static FieldDefinition<T> Suggestable<T, T2>(this FieldDefinition<T> self, Expression<Func<T, T2>> selector)
        {
            self.IndexDefinition.Suggestable(selector);
            return self;
        }
    }
}
