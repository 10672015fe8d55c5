/*
 * Marks a field definition as faceted. Facet() builds a FacetDefinition for the field and keeps it
 * on the field, and it refuses fields whose type is a dictionary. The obsolete overloads first
 * look the field up by name in the owning index's FieldDefinitions, using either the string or the
 * selector's property name. If the field is not there, they create it through
 * IndexDefinition.Field. In both cases they call Facet() on it, may copy Ranges from FacetOptions,
 * and return that field rather than self.
 */
using System;
using System.Linq.Expressions;
using ZenvaLix.Search.Facets;
using ZenvaLix.Search.Models;

namespace ZenvaLix.Search.Extensions
{
    public static class FieldDefinitionFacetExtensions
    {
        /// <summary>
        /// Creates the facet on first call and caches it on the field, so repeat calls return the
        /// same instance and keep its settings.
        /// </summary>
        public static FacetDefinition<T> Facet<T>(this FieldDefinition<T> self)
        {
            // A facet on a whole dictionary is refused. The caller must select specific keys.
            if (self.Type.IsDictionary())
            {
                // The verbatim string keeps its line breaks and leading spaces in the message, and
                // each doubled quote prints as a single quote.
                throw new NotSupportedException(@"Facets on dictionary fields must specify the key or keys to facet. 
                    For example, instead of this.Facet(p => p.UnitPrices), say: 
                    this.Facet(p => p.UnitPrices[""EUR 15 %""])");
            }

            // The assignment inside ?? stores the new facet, so later calls reuse it.
            return self.Facet ?? (self.Facet = new FacetDefinition<T>(self));
        }

        [Obsolete("This method is obsolete, and will be removed in an upcoming release. Please use the Facet() extension method instead")]
        public static FieldDefinition<T> Facet<T>(this FieldDefinition<T> self, string fieldName)
        {
            // When the name is already registered, that field gets the facet and is returned, and
            // no new field is added to the index.
            FieldDefinition<T> field;
            if (self.IndexDefinition.FieldDefinitions.TryGetValue(fieldName, out field))
            {
                field.Facet();
                return field;
            }

            // Otherwise the field is created on the index first, so the caller gets back the new
            // field, not self.
            var fieldDefinition = self.IndexDefinition.Field<T>(fieldName);
            fieldDefinition.Facet();

            return fieldDefinition;
        }

        [Obsolete("This method is obsolete, and will be removed in an upcoming release. Please use the Facet() extension method instead")]
        public static FieldDefinition<T> Facet<T>(this FieldDefinition<T> self, string fieldName, FacetOptions options)
        {
            FieldDefinition<T> field;
            if (self.IndexDefinition.FieldDefinitions.TryGetValue(fieldName, out field))
            {
                // Ranges is replaced, not merged, on the cached facet. If Facet is called again
                // with other options, only the newest ranges remain.
                field.Facet().Ranges = options.Ranges;
                return field;
            }

            var fieldDefinition = self.IndexDefinition.Field<T>(fieldName);
            // The second Facet() call returns the instance the first one cached, so the Ranges set
            // below stay on this field's facet.
            fieldDefinition.Facet();

            fieldDefinition.Facet().Ranges = options.Ranges;

            return fieldDefinition;
        }
        [Obsolete("This method is obsolete, and will be removed in an upcoming release. Please use the Facet() extension method instead")]
        public static FieldDefinition<T> Facet<T, T2>(this FieldDefinition<T> self, Expression<Func<T, T2>> selector)
        {
            FieldDefinition<T> field;
            // The lookup key is the property name taken from the selector, so it plays the same
            // role as fieldName in the string overloads.
            if (self.IndexDefinition.FieldDefinitions.TryGetValue(IndexDefinitionExtensions.GetPropertyName(selector), out field))
            {
                field.Facet();
                return field;
            }

            var fieldDefinition = self.IndexDefinition.Field(selector);
            fieldDefinition.Facet();

            return fieldDefinition;
        }

        [Obsolete("This method is obsolete, and will be removed in an upcoming release. Please use the Facet() extension method instead")]
        public static FieldDefinition<T> Facet<T, T2>(this FieldDefinition<T> self, Expression<Func<T, T2>> selector, FacetOptions options)
        {
            FieldDefinition<T> field;
            if (self.IndexDefinition.FieldDefinitions.TryGetValue(IndexDefinitionExtensions.GetPropertyName(selector), out field))
            {
                field.Facet().Ranges = options.Ranges;
                return field;
            }

            var fieldDefinition = self.IndexDefinition.Field(selector);

            // This single Facet() call creates and caches the facet before its Ranges is set.
            fieldDefinition.Facet().Ranges = options.Ranges;

            return fieldDefinition;
        }
    }
}
