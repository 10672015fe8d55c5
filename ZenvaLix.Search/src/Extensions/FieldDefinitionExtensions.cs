/*
 * Fluent helpers for configuring a field while building an index definition. The obsolete Field
 * overloads do no work of their own: each hands its arguments to the field's owning
 * IndexDefinition and returns whatever field that call returns, so a chain like
 * field.Field(...).Field(...) continues on the newly returned field rather than the original. The
 * DisplayName helpers write into the field's own DisplayNames dictionary and return the same
 * field, and IsExcluded reads the option flags.
 */
using System;
using System.Linq.Expressions;
using ZenvaLix.Search.Facets;

namespace ZenvaLix.Search.Extensions
{
    public static class FieldDefinitionExtensions
    {
        [Obsolete("This method is obsolete, and will be removed in an upcoming release. Please use the equivalent IndexDefinition extension method instead.")]
        public static FieldDefinition<T> Field<T, T2>(this FieldDefinition<T> self, Expression<Func<T, T2>> selector, IndexOptions options, Type type)
        {
            // Forwarding keeps behaviour identical to the IndexDefinition overload with the same
            // arguments, so changes to how fields are registered belong in that method, not in
            // these wrappers.
            return self.IndexDefinition.Field(selector, options, type);
        }

        [Obsolete("This method is obsolete, and will be removed in an upcoming release. Please use the equivalent IndexDefinition extension method instead.")]
        public static FieldDefinition<T> Field<T>(this FieldDefinition<T> self, string fieldName, IndexOptions options)
        {
            return self.IndexDefinition.Field<T>(fieldName, options);
        }

        [Obsolete("This method is obsolete, and will be removed in an upcoming release. Please use the equivalent IndexDefinition extension method instead.")]
        public static FieldDefinition<T> Field<T>(this FieldDefinition<T> self, string fieldName, IndexOptions options, Type type)
        {
            return self.IndexDefinition.Field<T>(fieldName, options, type);
        }

        [Obsolete("This method is obsolete, and will be removed in an upcoming release. Please use the equivalent IndexDefinition extension method instead.")]
        public static FieldDefinition<T> Field<T>(this FieldDefinition<T> self, string fieldName)
        {
            return self.IndexDefinition.Field<T>(fieldName);
        }

        [Obsolete("This method is obsolete, and will be removed in an upcoming release. Please use the equivalent IndexDefinition extension method instead.")]
        public static FieldDefinition<T> Field<T>(this FieldDefinition<T> self, string fieldName, Type type)
        {
            return self.IndexDefinition.Field<T>(fieldName, type);
        }

        [Obsolete("This method is obsolete, and will be removed in an upcoming release. Please use the equivalent IndexDefinition extension method instead.")]
        public static FieldDefinition<T> Field<T, T2>(this FieldDefinition<T> self, Expression<Func<T, T2>> selector)
        {
            return self.IndexDefinition.Field(selector);
        }

        [Obsolete("This method is obsolete, and will be removed in an upcoming release. Please use the equivalent IndexDefinition extension method instead.")]
        public static FieldDefinition<T> Field<T, T2>(this FieldDefinition<T> self, Expression<Func<T, T2>> selector, Type type)
        {
            return self.IndexDefinition.Field(selector, type);
        }

        [Obsolete("This method is obsolete, and will be removed in an upcoming release. Please use the equivalent IndexDefinition extension method instead.")]
        public static FieldDefinition<T> Field<T, T2>(this FieldDefinition<T> self, Expression<Func<T, T2>> selector, IndexOptions options)
        {
            return self.IndexDefinition.Field(selector, options);
        }

        /// <summary>
        /// Assigning through the indexer replaces an existing name for the same culture code
        /// instead of throwing, so calling this twice with "sv-SE" keeps only the second name.
        /// </summary>
        public static FieldDefinition<T> DisplayName<T>(this FieldDefinition<T> self, string cultureCode, string displayName)
        {
            self.DisplayNames[cultureCode] = displayName;
            return self;
        }

        public static FieldDefinition<T> DisplayName<T>(this FieldDefinition<T> self, string displayName)
        {
            // Uses the empty-string key, so this overwrites only a name stored under that key and
            // leaves names stored under real culture codes untouched.
            self.DisplayNames[""] = displayName;

            return self;
        }

        public static bool IsExcluded(this IFieldDefinition self)
        {
            // Tests only the Exclude bit, so Exclude combined with any other flags still counts as
            // excluded; without that bit the result is false.
            return (self.Options & IndexOptions.Exclude) != 0;
        }
    }
}
