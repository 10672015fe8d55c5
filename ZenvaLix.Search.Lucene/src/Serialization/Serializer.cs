/*
 * Turns an entity into a Lucene Document, guided by the index definition's field options and facet
 * definitions. Fields come from three sources in order: the entity's reflected properties, a
 * user-defined-fields dictionary found by reflection, and a DynamicObject's members. The Wrap
 * helpers pick field types by value type and add full-text, sort and facet fields as the
 * definition asks. A name is serialized only when it has a field definition without the Exclude
 * option.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using Lucene.Net.Documents;
using Lucene.Net.Facet;
using Lucene.Net.Index;
using ZenvaLix.Extensions;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Models;

namespace ZenvaLix.Search.Lucene.Serialization
{
    public partial class Serializer
    {
        /// <summary>
        /// Keyed by runtime type and shared by all Serializer instances, so the reflection runs
        /// once per type.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, List<PropertyInfo>> PropertyCache = new ConcurrentDictionary<Type, List<PropertyInfo>>();
        private readonly NonGeneric.IIndexDefinition _indexDefinition;

        public Serializer(NonGeneric.IIndexDefinition indexDefinition)
        {            
            _indexDefinition = indexDefinition;
        }

        /// <summary>
        /// Returns public and non-public instance properties, so private properties that have a
        /// field definition are serialized too.
        /// </summary>
        public virtual List<PropertyInfo> GetDeclaredProperties(object entity)
        {
            return PropertyCache.GetOrAdd(entity.GetType(), type => type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).ToList());
        }

        /// <summary>
        /// Adds fields from declared properties first, then user-defined fields, then dynamic
        /// members; properties with index parameters are skipped because GetValue without arguments
        /// cannot read an indexer.
        /// </summary>
        public virtual Document Serialize(object entity)
        {
            var document = new Document();

            // Serialize declared properties
            GetDeclaredProperties(entity)
                .Where(prop => prop.GetIndexParameters().Length == 0 && ShouldInclude(prop.Name))
                .ForEach(prop => WrapValue(prop.Name, prop.GetValue(entity), ShouldStore(prop.Name)).ForEach(document.Add));

            // Serialize dynamic properties
            WrapProperties(entity).ForEach(document.Add);

            var dynamicObject = entity as DynamicObject;
            if (dynamicObject != null)
            {
                dynamicObject.GetDynamicMemberNames()
                    .Where(prop => ShouldInclude(prop))
                    .ForEach(prop =>
                    {
                        var getMemberBinder = new RuntimeGetMemberBinder(prop);
                        object propValue;

                        // Members for which TryGetMember returns false add no fields.
                        if (dynamicObject.TryGetMember(getMemberBinder, out propValue))
                        {
                            WrapValue(prop, propValue, ShouldStore(prop)).ForEach(@field => document.Add(field));
                        }
                    });
            }

            return document;
        }

        /// <summary>
        /// For each entry, emits the key text under the property's own name, then the value under a
        /// dotted name; for example, property Tags with entry color -&gt; red gives Tags = color
        /// plus WrapValue's fields for Tags.color.
        /// </summary>
        private IEnumerable<Field> WrapDictionary(string propertyName, IDictionary dictionary, Field.Store store)
        {
            foreach (var item in dictionary)
            {
                if (item is DictionaryEntry)
                {
                    DictionaryEntry entry = (DictionaryEntry)item;
                    yield return new StringField(propertyName, string.Format("{0}", entry.Key), store);
                    foreach (var field in WrapValue(string.Format("{0}.{1}", propertyName, entry.Key), entry.Value, store))
                    {
                        yield return field;
                    }
                }
            }
        }

        private IEnumerable<Field> WrapString(string fieldName, string fieldValue, Field.Store store)
        {
            if (fieldValue == null)
            {
                yield break;
            }

            yield return new StringField(fieldName, fieldValue, store);

            if (ShouldFullTextIndex(fieldName))
            {
                // The analyzed copy goes to a separate name ending in _ft_ and is always stored,
                // whatever store says; for example, Title gives the fields Title and Title_ft_.
                yield return new TextField(fieldName + "_ft_", fieldValue, Field.Store.YES);
            }

            if (ShouldFacet(fieldName, fieldValue))
            {
                yield return new FacetField(fieldName, fieldValue);
            }
        }

        /// <summary>
        /// Emits the formatted decimal under the name and under name_sort (always stored), plus a
        /// DoubleField for numeric queries; a null name becomes empty for the main fields but gives
        /// _sort for the sort field.
        /// </summary>
        private IEnumerable<Field> WrapDecimal(string s, decimal value, Field.Store store)
        {
            yield return new StringField(s ?? "", DecimalFormatter.FormatDecimal(value), store);
            yield return new StringField(s + "_sort", DecimalFormatter.FormatDecimal(value), Field.Store.YES);            
            yield return new DoubleField(s ?? "", Convert.ToDouble(value), Field.Store.YES);

            // The facet label comes from value.ToString(), which follows the current culture, not
            // from the formatted text.
            if (ShouldFacet(s, value.ToString()))
            {
                yield return new FacetField(s ?? "", value.ToString());
            }
        }

        /// <summary>
        /// Because this is an iterator, the ArgumentException for an unsupported type, null
        /// included, is thrown only when the result is first enumerated, not at the call.
        /// </summary>
        private IEnumerable<Field> WrapNumericType(string fieldName, object value, Field.Store store)
        {
            Field numericField;
            switch (value)
            {
                case int i:
                    numericField = new Int32Field(fieldName ?? "", i, store);
                    break;
                case short s:
                    numericField = new Int32Field(fieldName ?? "", s, store);
                    break;
                case long l:
                    numericField = new Int64Field(fieldName ?? "", l, store);
                    break;
                default:
                    throw new ArgumentException($"A value of type: {value?.GetType()}" + " is not a valid argument. Supported types are: int, short and long.");
            }

            yield return numericField;

            if (ShouldFacet(fieldName, value.ToString()))
            {
                yield return new FacetField(fieldName ?? "", value.ToString());
            }
        }

        /// <summary>
        /// Reads the non-public instance field _userDefinedFields, looked up on ModelType, from the
        /// entity; if ModelType lacks it or its value is not an IDictionary, nothing is emitted.
        /// </summary>
        private IEnumerable<Field> WrapProperties(object entity)
        {
            var propertiesField = _indexDefinition.ModelType.GetField("_userDefinedFields", BindingFlags.NonPublic | BindingFlags.Instance);

            // FieldInfo.GetValue throws if entity is not an instance of ModelType.
            var properties = propertiesField?.GetValue(entity);

            var dictionary = properties as IDictionary;
            if (dictionary != null)
            {
                foreach (var item in dictionary)
                {
                    if (item is DictionaryEntry)
                    {
                        DictionaryEntry entry = (DictionaryEntry)item;
                        // Inclusion is decided by the entry key, but the key marker below is named
                        // and stored by the _userDefinedFields field's own name.
                        if (ShouldInclude(entry.Key.ToString()))
                        {
                            yield return new StringField(propertiesField.Name, string.Format("{0}", entry.Key), ShouldStore(propertiesField.Name));
                            foreach (var field in WrapProperty(entry.Key.ToString(), dictionary[entry.Key], ShouldStore(entry.Key.ToString())))
                            {
                                yield return field;
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// For example, a value whose ToString is A|B gives A and B.
        /// </summary>
        private static string[] SplitEnumMultiValue(object value)
        {
            return value.ToString().Split('|');
        }

        private bool ShouldFacet(string prop, string fieldValue)
        {
            // Range facets get no FacetField here, and an empty string never becomes a facet
            // label.
            return _indexDefinition.GetFacets().TryGetValue(prop, out IFacetDefinition facet) && !facet.IsRangeFacet() && fieldValue != "";
        }

        private bool ShouldInclude(string property)
        {
            var fieldDefinition = _indexDefinition.GetFieldDefinition(property);
            // Names with no field definition are excluded, as are those whose options carry the
            // Exclude flag.
            return fieldDefinition != null && (fieldDefinition.Options & IndexOptions.Exclude) == 0;
        }

        private bool ShouldFullTextIndex(string property)
        {
            var fieldDefinition = _indexDefinition.GetFieldDefinition(property);
            return fieldDefinition != null && (fieldDefinition.Options & IndexOptions.FullText) > 0;
        }

        private Field.Store ShouldStore(string property)
        {
            var fieldDefinition = _indexDefinition.GetFieldDefinition(property);
            return fieldDefinition != null && (fieldDefinition.Options & IndexOptions.DontStore) == 0 ? Field.Store.YES : Field.Store.NO;
        }
    }
}
