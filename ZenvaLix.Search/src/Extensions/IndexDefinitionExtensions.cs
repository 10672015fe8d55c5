/*
 * Fluent helpers that fill an IIndexDefinition's Fields, FieldTypes, Facets, SuggestionFields and
 * id and prices names, each returning the same definition so calls chain. Expression overloads
 * reduce the selector to a string key with GetPropertyName. Field registrations overwrite an
 * earlier entry under the same key, while Facet registrations throw on a duplicate name. A facet's
 * type comes from the selector's return type or, for a string name, from a public instance
 * property of T found by reflection.
 */
using Slugify;
using System;
using System.Linq.Expressions;
using System.Reflection;
using ZenvaLix.Search.Facets;

namespace ZenvaLix.Search.Extensions
{
    public static class IndexDefinitionExtensions
    {
        public static IIndexDefinition<T> Field<T, TProp>(this IIndexDefinition<T> self, Expression<Func<T, TProp>> selector, IndexOptions options)
        {
            var propName = GetPropertyName(selector);

            // Indexer assignment, so registering the same property again replaces its options
            // instead of failing.
            self.Fields[propName] = options;
            return self;
        }

        public static IIndexDefinition<T> Field<T, TProp>(this IIndexDefinition<T> self, Expression<Func<T, TProp>> selector)
        {
            return self.Field(selector, IndexOptions.None);
        }

        public static IIndexDefinition<T> Field<T, TProp>(this IIndexDefinition<T> self, Expression<Func<T, TProp>> selector, IndexOptions options, Type type)
        {
            var propName = GetPropertyName(selector);

            self.Fields[propName] = options;
            // Overloads without a type leave any earlier FieldTypes entry for the key in place.
            self.FieldTypes[propName] = type;
            return self;
        }

        public static IIndexDefinition<T> Field<T, TProp>(this IIndexDefinition<T> self, Expression<Func<T, TProp>> selector, Type type)
        {
            return self.Field(selector, IndexOptions.None, type);
        }

        public static IIndexDefinition<T> Field<T>(this IIndexDefinition<T> self, string name)
        {
            self.Fields[name] = IndexOptions.None;
            return self;
        }

        public static IIndexDefinition<T> Field<T>(this IIndexDefinition<T> self, string selector, IndexOptions options)
        {
            self.Fields[selector] = options;
            return self;
        }

        public static IIndexDefinition<T> Field<T>(this IIndexDefinition<T> self, string selector, IndexOptions options, Type type)
        {
            self.Fields[selector] = options;
            self.FieldTypes[selector] = type;
            return self;
        }

        public static IIndexDefinition<T> Facet<T, TProp>(this IIndexDefinition<T> self, Expression<Func<T, TProp>> selector)
        {
            return self.Facet(selector, new FacetOptions());
        }

        public static IIndexDefinition<T> Facet<T, TProp>(this IIndexDefinition<T> self, Expression<Func<T, TProp>> selector, FacetOptions options)
        {
            // Sets the type on the caller's options object itself, from the selector's declared
            // return type, so a ToString selector yields string.
            options.FacetFieldType = selector.ReturnType;
            var propName = GetPropertyName(selector);

            // A duplicate name throws ArgumentException instead of replacing the facet.
            if (self.Facets.ContainsKey(propName))
            {
                throw new ArgumentException($"Facet with PropertyName {propName} already exists");
            }

            self.Facets[propName] = options;
            return self;
        }

        public static IIndexDefinition<T> Facet<T>(this IIndexDefinition<T> self, string name)
        {
            if (self.Facets.ContainsKey(name))
            {
                throw new ArgumentException("Facet with name " + name + " already exists.");
            }

            // Default options are stored with FacetFieldType left null, unlike the overload taking
            // options, which resolves it.
            self.Facets[name] = new FacetOptions();
            return self;
        }

        public static IIndexDefinition<T> Facet<T>(this IIndexDefinition<T> self, string name, FacetOptions options)
        {
            if (self.Facets.ContainsKey(name))
            {
                throw new ArgumentException("Facet with name " + name + " already exists.");
            }

            // With no type supplied it is read from T's public instance property of that name, so
            // a name with no such property throws ArgumentOutOfRangeException.
            if (options.FacetFieldType == null)
            {
                var propertyInfo = typeof(T).GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
                if (propertyInfo == null)
                {
                    throw new ArgumentOutOfRangeException("I was scanning the " + typeof(T).Name + " for a property called " + name + ", but it was not defined.");
                }

                var propType = propertyInfo.PropertyType;

                options.FacetFieldType = propType;
            }

            CheckFacetFieldTypeHasValue(options);
            self.Facets[name] = options;

            return self;
        }

        /// <summary>
        /// Records the id field name and also registers it as a plain field with default options.
        /// </summary>
        public static IIndexDefinition<T> IdField<T>(this IIndexDefinition<T> self, string name)
        {
            self.IdFieldName = name;
            self.Field(name);
            return self;
        }

        public static IIndexDefinition<T> IdField<T>(this IIndexDefinition<T> self, Expression<Func<T, string>> selector)
        {
            // For p => p.Guid.ToString() the ToString call is unwrapped, so the id field is named
            // "Guid".
            var propName = GetPropertyName(selector);
            self.IdFieldName = propName;
            self.Field(propName);
            return self;
        }

        public static IIndexDefinition<T> PricesField<T, TProp>(this IIndexDefinition<T> self, Expression<Func<T, TProp>> selector)
        {
            var propName = GetPropertyName(selector);
            return self.PricesField(propName);
        }

        public static IIndexDefinition<T> PricesField<T>(this IIndexDefinition<T> self, string name)
        {
            self.PricesFieldName = name;
            // Goes through the reflection overload, so T needs a public property of that name and
            // it must not already be a facet.
            self.Facet(name, new FacetOptions());
            return self;
        }

        public static IIndexDefinition<T> Suggestable<T, TProp>(this IIndexDefinition<T> self, Expression<Func<T, TProp>> selector)
        {
            var propName = GetPropertyName(selector);
            return self.Suggestable(propName);
        }

        public static IIndexDefinition<T> Suggestable<T>(this IIndexDefinition<T> self, string name)
        {
            // Unlike Fields, nothing is overwritten or checked here.
            self.SuggestionFields.Add(name);
            return self;
        }

        /// <summary>
        /// Reduces a selector to the key used in the definition's dictionaries; cases are tried in
        /// order so the first match wins, and unsupported shapes throw NotSupportedException.
        /// </summary>
        internal static string GetPropertyName(Expression selector)
        {
            switch (selector)
            {
                case LambdaExpression lambdaExpressionSelector:
                    return GetPropertyName(lambdaExpressionSelector.Body);
                // Any method named ToString is stripped and its receiver named instead, so
                // p.Guid.ToString() gives "Guid".
                case MethodCallExpression methodCallExpressionLeftOperand when methodCallExpressionLeftOperand.Method.Name == nameof(ToString):
                    return GetPropertyName(methodCallExpressionLeftOperand.Object);
                // On a dictionary type the first argument is evaluated, so p["Id"] gives "Id"; a
                // key that cannot be evaluated gives an empty name.
                case MethodCallExpression methodCallExpression when methodCallExpression.Method.DeclaringType.IsDictionary():
                    return methodCallExpression.Arguments[0].EvaluateExpressionOrDefault<string>() ?? "";
                // Other calls on the lambda parameter, such as a non-dictionary indexer, are named
                // by their first argument, which must itself reduce to a name.
                case MethodCallExpression method when method.Object?.NodeType == ExpressionType.Parameter:
                    return GetPropertyName(method.Arguments[0]);
                case MemberExpression memberSelector:
                    return memberSelector.Member.Name;
                // A constant is used as the name directly; a null constant yields a null name.
                case ConstantExpression constantSelector:
                    return constantSelector.EvaluateExpressionOrDefault<string>();
                default:
                    throw new NotSupportedException("This type of property is not supported in definition!");
            }
        }

        /// <summary>
        /// Guards that a facet type was resolved before the options are stored.
        /// </summary>
        private static void CheckFacetFieldTypeHasValue(FacetOptions options)
        {
            if (options.FacetFieldType == null)
            {
                throw new ArgumentNullException("The type of the facet field could not be determined!");
            }
        }
    }
}
