/*
 * Turns a model object into a dynamic field-name-to-value map for indexing, using the index
 * definition to decide which fields appear and what type each string value becomes. Serialize
 * walks the model type's included properties and converts each value through SerializeField. It
 * spreads the VariantsProperties entries into top-level fields, adds the user-defined fields of a
 * Model, and stamps a last-indexed time. The property filter is built once per instance and
 * reused, so one Serializer serves one index definition's model type.
 */
using Nest;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Models;
using ZenvaLix.Search.NonGeneric;

namespace ZenvaLix.Search.ElasticSearch.Serialization
{
    public class Serializer
    {
        private readonly IIndexDefinition _indexDefinition;
        /// <summary>
        /// Null until the first GetIncludedProperties call. It then holds a cached LINQ query,
        /// which is not materialized and re-runs its filter each time it is enumerated.
        /// </summary>
        private IEnumerable<PropertyInfo> _includedProperties;

        public Serializer(IIndexDefinition indexDefinition)
        {
            _indexDefinition = indexDefinition;
        }

        /// <summary>
        /// Extracts all the product properties and adds them to a list of fields, 
        /// which eventually are returned to Nest.
        /// This ensures that properties added via the 'properties' fields are indexed, analyzed 
        /// and eventually searchable
        /// </summary>
        /// <param name="property">A dynamic json object</param>
        /// <returns></returns>
        private Dictionary<string, List<object>> ExtractVariantsPropertiesIntoFields(dynamic property)
        {
            var fieldsToIndex = new Dictionary<string, List<object>>();
            List<object> existingValues;

            // The dynamic value is enumerated as entries with Key and Value. Each entry whose key
            // has a field definition becomes a top-level field.
            foreach (var propert in property)
            {
                var propertKey = propert.Key.ToString();

                // A variant key with no field definition is skipped.
                var fieldDefinition = _indexDefinition.GetFieldDefinition(propertKey);
                if (fieldDefinition == null)
                {
                    continue;
                }

                // The entry's value is converted to the type its field definition declares. For an
                // IEnumerable<string> field, "red|blue" becomes a two-element string array.
                var serialize = this.SerializeField(fieldDefinition.Type, propert.Value);

                // The list is created the first time a key is seen, so a repeated key accumulates
                // values instead of replacing them.
                if (!fieldsToIndex.TryGetValue(propertKey, out existingValues))
                {
                    fieldsToIndex.Add(propertKey, new List<object>());
                }

                // List results, such as the array from a pipe split, are flattened into the
                // field's values rather than nested as one element.
                if (serialize is IList)
                {
                    fieldsToIndex[propertKey].AddRange(serialize);
                }
                else
                {
                    fieldsToIndex[propertKey].Add(serialize);
                }
            }

            return fieldsToIndex;
        }

        public IDictionary<string, object> Serialize(object item)
        {
            var properties = this.GetIncludedProperties();
            IDictionary<string, object> serializedItem = new ExpandoObject();

            foreach (var property in properties)
            {
                string propertyName = property.Name;
                object propertyValue = property.GetValue(item);
                // GetFieldDefinition cannot return null here, because GetIncludedProperties keeps
                // only properties that have a definition.
                serializedItem[propertyName] = this.SerializeField(_indexDefinition.GetFieldDefinition(propertyName).Type, propertyValue);

                // The VariantsProperties value is written under its own name first, then each of
                // its keys is also written as a field. A key matching a property written earlier
                // replaces that property's value.
                if (property.Name.Equals("VariantsProperties") && propertyValue != null)
                {
                    Dictionary<string, List<object>> fieldsToIndex = this.ExtractVariantsPropertiesIntoFields(propertyValue);

                    foreach (var field in fieldsToIndex)
                    {
                        // Distinct drops duplicate values gathered across variants, for example
                        // two variants both "red". The result is a lazy sequence, not a list.
                        serializedItem[field.Key] = field.Value.Distinct();
                    }
                }
            }

            if (item is Model model)
            {
                var userDefinedFields = model.GetUserDefinedFields()
                                                .Where(x =>
                                                {
                                                    var fieldDefinition = _indexDefinition.GetFieldDefinition(x.Key);
                                                    return fieldDefinition != null && !fieldDefinition.IsExcluded();
                                                });

                foreach (var userDefinedField in userDefinedFields)
                {
                    var serizlizedUserDefinedFieldName = userDefinedField.Key;
                    var serializedUserDefinedFieldValue = userDefinedField.Value;
                    // User-defined fields are written after the model's properties and replace any
                    // property value with the same name.
                    serializedItem[serizlizedUserDefinedFieldName] = this.SerializeField(
                        _indexDefinition.GetFieldDefinition(serizlizedUserDefinedFieldName).Type, 
                        serializedUserDefinedFieldValue);
                }
            }

            // Written last, so it overrides any earlier field named __lastIndexed.
            serializedItem["__lastIndexed"] = DateTime.UtcNow;

            return serializedItem;

        }

        private IEnumerable<PropertyInfo> GetIncludedProperties()
        {
            if (_includedProperties == null)
            {
                _includedProperties = _indexDefinition.ModelType.GetProperties().Where(x =>
                {
                    var fieldDefinition = _indexDefinition.GetFieldDefinition(x.Name);
                    return fieldDefinition != null && !fieldDefinition.IsExcluded();
                });
            }

            return _includedProperties;
        }

        /// <summary>
        /// Only string values are converted; null, non-string values, and a null target type pass
        /// through unchanged. The first matching check wins, and a nullable target matches its
        /// underlying type. For example, "42" with an int target becomes 42. Boolean text uses
        /// TryParse, so "yes" yields false instead of throwing.
        /// </summary>
        private object SerializeField(Type targetType, object value)
        {
            try
            {
                if (value != null)
                {
                    var columnValue = value as string;
                    if (columnValue != null)
                    {
                        var type = targetType;
                        if (type != null)
                        {
                            if (typeof(bool).TypeOrNullableIsAssignableFrom(type))
                                value = bool.TryParse(columnValue, out var parse) && parse;
                            else if (typeof(Guid).TypeOrNullableIsAssignableFrom(type))
                                value = Guid.Parse(columnValue);
                            else if (typeof(short).TypeOrNullableIsAssignableFrom(type))
                                value = short.Parse(columnValue);
                            else if (typeof(int).TypeOrNullableIsAssignableFrom(type))
                                value = int.Parse(columnValue);
                            else if (typeof(long).TypeOrNullableIsAssignableFrom(type))
                                value = long.Parse(columnValue);
                            else if (typeof(decimal).TypeOrNullableIsAssignableFrom(type))
                                value = decimal.Parse(columnValue);
                            else if (typeof(float).TypeOrNullableIsAssignableFrom(type))
                                value = float.Parse(columnValue);
                            else if (typeof(double).TypeOrNullableIsAssignableFrom(type))
                                value = double.Parse(columnValue);
                            else if (typeof(DateTime).TypeOrNullableIsAssignableFrom(type))
                                value = DateTime.Parse(columnValue);
                            else if (typeof(List<string>).TypeOrNullableIsAssignableFrom(type))
                                value = columnValue.Split('|');
                            else if (typeof(IEnumerable<string>).IsAssignableFrom(type))
                                value = columnValue.Split('|');
                        }
                    }
                }

                return value;
            }
            catch (Exception exception)
            {
                // Any parse failure, such as "abc" for an int field, is rethrown as a
                // FormatException that names the value and target type and keeps the original
                // exception as its inner exception.
                throw new FormatException(string.Format(
                    @"
                    Couldn't convert value: '{0}' to type: '{1}', check your index definition.
                    Please make sure that the type of the property is right, or that the value is correct.",
                    value, targetType.FullName), exception);
            }
        }
    }
}
