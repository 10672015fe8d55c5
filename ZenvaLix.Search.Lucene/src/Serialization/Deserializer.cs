/*
 * Turns a stored Lucene.Net Document back into an instance of a .NET model type, guided by an
 * index definition that says which fields are stored and readable. Deserialize creates the
 * instance and walks the readable field names. It routes each matching property to a dictionary,
 * list or scalar reader, or sets the value as a dynamic member when the model is a DynamicObject.
 * A private _userDefinedFields dictionary, when present, is then filled through UnwrapProperties,
 * which converts values by the definition's field types via GetSingleValue. The class also exposes
 * query, facet and suggester helpers built from the culture and index definition supplied at
 * construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.Facet;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Lucene.Net.Util;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Lucene.Extensions;
using ZenvaLix.Search.Models;
using ZenvaLix.Search.NonGeneric;
using DateTools = Lucene.Net.Documents.DateTools;

namespace ZenvaLix.Search.Lucene.Serialization
{
    /// <summary>
    /// The Deserializer is responsible for transforming a Lucene.Net entity (<see cref="Document"/>) into a .NET model.
    /// </summary>
    public class Deserializer : IDeserializer
    {
        /// <summary>
        /// Supplies the field list, options and types that decide what Deserialize reads and how
        /// UnwrapProperties converts each value.
        /// </summary>
        private readonly IIndexDefinition _indexDefinition;
        public IndexLocation Location { get; }
        /// <summary>
        /// Chosen from the index location's culture and used only to tokenize full-text phrase
        /// queries.
        /// </summary>
        private Analyzer Analyzer { get; }
        public FacetsConfig FacetsConfig { get; }

        /// <summary>
        /// The analyzer and facet configuration are computed once here from the location's culture
        /// and the definition, not on each query.
        /// </summary>
        internal Deserializer(IIndexDefinition indexDefinition, IndexLocation indexLocation)
        {
            _indexDefinition = indexDefinition;
            Location = indexLocation;
            Analyzer = indexLocation.CultureInfo.GetAnalyzer();
            FacetsConfig = indexDefinition.GetFacetsConfig();
        }

        public Query CreateFullTextQuery(string fieldName, string fieldValue, int slop)
        {
            // Full-text values live in a companion field named with the "_ft_" suffix, so a search
            // on "Title" queries "Title_ft_"; the phrase is tokenized by the culture analyzer, and
            // slop sets how many positions apart its terms may be and still match.
            return new QueryBuilder(this.Analyzer).CreatePhraseQuery(fieldName + "_ft_", fieldValue, slop);
        }

        /// <summary>
        /// T2 needs a public parameterless constructor for Activator.CreateInstance. Fields with no
        /// matching property on a non-dynamic model are skipped without error.
        /// </summary>
        public T2 Deserialize<T2>(Document document)
        {
            // Create the item that we're going to populate as we read the fields.
            T2 itemToPopulate = Activator.CreateInstance<T2>();

            // Select all fields that are both stored and indexed
            IEnumerable<string> fieldsToRead = _indexDefinition.Fields.Values
                .Where(f => ShouldRead(f.Options))
                .Select(x => x.Name);

            // A lookup rather than a dictionary tolerates duplicate property names, such as a
            // property hidden with "new"; SingleOrDefault below then throws
            // InvalidOperationException for such a name rather than picking one.
            var props = typeof(T2).GetProperties().ToLookup(p => p.Name);

            foreach (var fieldName in fieldsToRead)
            {
                // Retrieve all relevant properties
                var propertyInfo = props[fieldName].SingleOrDefault();

                if (propertyInfo != null)
                {
                    // Dictionaries are tested first, so a type that passes both the dictionary and
                    // the list check is read as key/value pairs.
                    if (propertyInfo.PropertyType.IsDictionary())
                    {
                        IDictionary dictionary = UnwrapDictionary(propertyInfo, document);
                        propertyInfo.SetValue(itemToPopulate, dictionary, null);
                    }
                    else if (propertyInfo.PropertyType.IsList())
                    {
                        IEnumerable list = UnwrapList(propertyInfo, document);
                        propertyInfo.SetValue(itemToPopulate, list, null);
                    }
                    else
                    {
                        var val = UnwrapValue(propertyInfo, document);
                        propertyInfo.SetValue(itemToPopulate, val, null);
                    }
                }
                else if (itemToPopulate is DynamicObject dynamicObject)
                {
                    var val = UnwrapDynamicValue(fieldName, document);
                    // A false result means the dynamic model refused the member, which aborts the
                    // whole deserialization.
                    if (!dynamicObject.TrySetMember(new RuntimeSetMemberBinder(fieldName), val))
                    {
                        throw new NotSupportedException("Dynamic member could not be set.");
                    }
                }
            }

            // With NonPublic|Instance, Type.GetField finds this field when T2 itself declares it;
            // a private field declared in a base class is not returned.
            var fillerInfo = typeof(T2).GetField("_userDefinedFields",
                                                BindingFlags.NonPublic | BindingFlags.Instance);

            // The field's type must pass IsDictionary; otherwise it keeps whatever value the
            // constructor gave it.
            if (fillerInfo != null && fillerInfo.FieldType.IsDictionary())
            {
                IDictionary dictionary = UnwrapProperties(fillerInfo, document);
                fillerInfo.SetValue(itemToPopulate, dictionary);
            }

            return itemToPopulate;
        }

        private bool ShouldRead(IndexOptions field)
        {
            // IndexOptions is a flag set: a field is readable only when neither the DontStore bit
            // nor the Exclude bit is set, so DontStore alone, Exclude alone, or both together all
            // give false.
            return ((field & IndexOptions.DontStore) == 0) && ((field & IndexOptions.Exclude) == 0);
        }

        /// <summary>
        /// Reads only the first field stored under the property's name; if no such field exists,
        /// the method returns null before any type check.
        /// </summary>
        private object UnwrapValue(PropertyInfo propertyInfo, Document foundDoc)
        {
            var valueField = foundDoc.GetField(propertyInfo.Name);
            if (valueField == null) return null;

            var type = propertyInfo.PropertyType;
            if (type != null)
            {
                if (typeof(string).IsAssignableFrom(type))
                    return valueField?.GetStringValue();

                if (typeof(short).IsAssignableFrom(type))
                    return valueField?.GetInt16Value();

                if (typeof(int).IsAssignableFrom(type))
                    return valueField?.GetInt32Value();

                if (typeof(long).IsAssignableFrom(type))
                    return valueField?.GetInt64Value();

                if (typeof(float).IsAssignableFrom(type))
                    return valueField?.GetSingleValue();

                if (typeof(double).IsAssignableFrom(type))
                    return valueField?.GetDoubleValue();

                // Decimals are parsed from the stored string through DecimalFormatter rather than
                // read as a Lucene numeric value.
                if (typeof(decimal).IsAssignableFrom(type))
                    return valueField != null ? DecimalFormatter.ParseDecimal(valueField.GetStringValue()) : default(decimal?);

                if (typeof(bool).IsAssignableFrom(type))
                    return bool.Parse(valueField?.GetStringValue());

                if (typeof(Guid).IsAssignableFrom(type))
                    return new Guid(valueField?.GetStringValue());

                // Dates are stored in DateTools string form and converted back with
                // DateTools.StringToDate.
                if (typeof(DateTime).IsAssignableFrom(type))
                    return DateTools.StringToDate(valueField?.GetStringValue());

                if (type.IsEnum)
                    return Convert.ToInt32(valueField?.GetStringValue());

                // Nullable properties arrive here because the earlier checks fail for them:
                // typeof(int).IsAssignableFrom(typeof(int?)) is false, so an int? property is read
                // by the int? branch below.
                if (typeof(short?).IsAssignableFrom(type))
                    return valueField?.GetInt16Value();

                if (typeof(int?).IsAssignableFrom(type))
                    return valueField?.GetInt32Value();

                if (typeof(long?).IsAssignableFrom(type))
                    return valueField?.GetInt64Value();

                if (typeof(float?).IsAssignableFrom(type))
                    return valueField?.GetSingleValue();

                if (typeof(double?).IsAssignableFrom(type))
                    return valueField?.GetDoubleValue();

                if (typeof(decimal?).IsAssignableFrom(type))
                    return valueField != null ? DecimalFormatter.ParseDecimal(valueField.GetStringValue()) : default(decimal?);

                if (typeof(bool?).IsAssignableFrom(type))
                    return bool.Parse(valueField?.GetStringValue());

                if (typeof(Guid?).IsAssignableFrom(type))
                    return new Guid(valueField?.GetStringValue());

                if (typeof(DateTime?).IsAssignableFrom(type))
                    return DateTools.StringToDate(valueField?.GetStringValue());
            }

            // Reached for any property type not covered above, so supporting a new scalar type
            // means adding a branch before this throw.
            throw new NotSupportedException(
                "While trying to populate a " + ((IIndexDefinition)_indexDefinition).ModelType.Name +
                ", I stumbled upon a " + type.Name + " property named " + propertyInfo.Name + " that I don't know how to handle.");
        }

        /// <summary>
        /// Collects every field stored under the property's name, in document order, into a new
        /// List of the element type; that list is what Deserialize assigns to the property.
        /// </summary>
        private IEnumerable UnwrapList(PropertyInfo propertyInfo, Document foundDoc)
        {
            var type = propertyInfo.PropertyType;
            if (type != null)
            {
                // For the numeric cases below, .Value throws InvalidOperationException when a
                // stored field carries no number of that kind.
                if (typeof(IEnumerable<string>).IsAssignableFrom(type))
                    return foundDoc.GetFields(propertyInfo.Name).Select(x => x.GetStringValue()).ToList();

                if (typeof(IEnumerable<short>).IsAssignableFrom(type))
                    return foundDoc.GetFields(propertyInfo.Name).Select(x => x.GetInt16Value().Value).ToList();

                if (typeof(IEnumerable<int>).IsAssignableFrom(type))
                    return foundDoc.GetFields(propertyInfo.Name).Select(x => x.GetInt32Value().Value).ToList();

                if (typeof(IEnumerable<long>).IsAssignableFrom(type))
                    return foundDoc.GetFields(propertyInfo.Name).Select(x => x.GetInt64Value().Value).ToList();

                if (typeof(IEnumerable<float>).IsAssignableFrom(type))
                    return foundDoc.GetFields(propertyInfo.Name).Select(x => x.GetSingleValue().Value).ToList();

                if (typeof(IEnumerable<double>).IsAssignableFrom(type))
                    return foundDoc.GetFields(propertyInfo.Name).Select(x => x.GetDoubleValue().Value).ToList();

                if (typeof(IEnumerable<decimal>).IsAssignableFrom(type))  // Decimals are store as double so convert it to decimal
                    return foundDoc.GetFields(propertyInfo.Name).Select(x => Convert.ToDecimal(x.GetDoubleValue())).ToList();

                if (typeof(IEnumerable<bool>).IsAssignableFrom(type))
                    return foundDoc.GetFields(propertyInfo.Name).Select(x => bool.Parse(x.GetStringValue())).ToList();

                if (typeof(IEnumerable<Guid>).IsAssignableFrom(type))
                    return foundDoc.GetFields(propertyInfo.Name).Select(x => new Guid(x.GetStringValue())).ToList();

                if (typeof(IEnumerable<DateTime>).IsAssignableFrom(type))
                    return foundDoc.GetFields(propertyInfo.Name).Select(x => DateTools.StringToDate(x.GetStringValue())).ToList();
            }

            throw new NotSupportedException("While trying to populate a " + ((IIndexDefinition)_indexDefinition).ModelType.Name +
                ", I stumbled upon a " + propertyInfo.PropertyType.FullName + " property named " + propertyInfo.Name + " that I don't know how to handle.");

        }

        /// <summary>
        /// A dictionary is stored as one multi-valued field of keys plus one field per entry: a
        /// property "Prices" with keys "eu" and "us" reads its values from "Prices.eu" and
        /// "Prices.us".
        /// </summary>
        private IDictionary UnwrapDictionary(PropertyInfo propertyInfo, Document foundDoc)
        {
            // Retrieve all dictionary keys in the index document
            var keyField = foundDoc.GetFields(propertyInfo.Name);

            // Create a temporary dictionary to load the data in from the index
            var temporaryDictionary = new Dictionary<string, string>();

            foreach (var dictionaryKeyField in keyField)
            {
                var key = dictionaryKeyField.GetStringValue();
                var keyToReadValue = propertyInfo.Name + "." + key;

                var valueField = foundDoc.GetField(keyToReadValue ?? "");

                // A stored key with no matching value field throws, so the key list and the entry
                // fields must be written together.
                if (valueField == null)
                    throw new MissingFieldException("I was searching for " +
                        ((IIndexDefinition)_indexDefinition).ModelType.Name + " which has '" + propertyInfo.Name +
                        "' as a dictionary member. But I could not find the value for this key '" + keyToReadValue +
                        "' in the search index. Perhaps the search index is stale?");

                // Add throws ArgumentException if the same key was stored twice in the key field.
                temporaryDictionary.Add(key, valueField.GetStringValue());
            }

            // Now we need to turn that dictionary into the dictionary property we've got on our model. 
            var nestedValueType = propertyInfo.PropertyType.GetGenericArguments()[1];
            // Only the second generic argument, the value type, is inspected, so the property type
            // must be generic with at least two arguments; keys always stay strings.
            if (nestedValueType != null)
            {
                if (typeof(string).IsAssignableFrom(nestedValueType))
                    return temporaryDictionary;

                if (typeof(int).IsAssignableFrom(nestedValueType))
                    return temporaryDictionary.ToDictionary(x => x.Key, x => Convert.ToInt32(x.Value));

                if (typeof(short).IsAssignableFrom(nestedValueType))
                    return temporaryDictionary.ToDictionary(x => x.Key, x => Convert.ToInt16(x.Value));

                if (typeof(long).IsAssignableFrom(nestedValueType))
                    return temporaryDictionary.ToDictionary(x => x.Key, x => Convert.ToInt64(x.Value));

                if (typeof(float).IsAssignableFrom(nestedValueType))
                    return temporaryDictionary.ToDictionary(x => x.Key, x => Convert.ToSingle(x.Value));

                if (typeof(double).IsAssignableFrom(nestedValueType))
                    return temporaryDictionary.ToDictionary(x => x.Key, x => Convert.ToDouble(x.Value));

                if (typeof(decimal).IsAssignableFrom(nestedValueType))
                    return temporaryDictionary.ToDictionary(x => x.Key, x => DecimalFormatter.ParseDecimal(x.Value));

                if (typeof(bool).IsAssignableFrom(nestedValueType))
                    return temporaryDictionary.ToDictionary(x => x.Key, x => Convert.ToBoolean(x.Value));

                if (typeof(Guid).IsAssignableFrom(nestedValueType))
                    return temporaryDictionary.ToDictionary(x => x.Key, x => new Guid(x.Value));

                if (typeof(DateTime).IsAssignableFrom(nestedValueType))
                    return (temporaryDictionary.ToDictionary(x => x.Key, x => DateTools.StringToDate(x.Value)));
            }

            throw new NotSupportedException("Dictionary<" + propertyInfo.PropertyType.GetGenericArguments()[0].Name + "," + nestedValueType.Name + "> is not supported.");
        }

        /// <summary>
        /// Used for DynamicObject models, where no declared property type exists, so the Lucene
        /// field's own numeric type picks the result: an INT32 field comes back as its int value,
        /// while a decimal stored as text comes back as a string.
        /// </summary>
        private object UnwrapDynamicValue(string propertyName, Document foundDoc)
        {
            var valueField = foundDoc.GetField(propertyName);
            if (valueField == null) return null;

            switch (valueField.NumericType)
            {
                case NumericFieldType.INT16:
                    return valueField.GetInt16Value();
                case NumericFieldType.INT32:
                    return valueField.GetInt32Value();
                case NumericFieldType.INT64:
                    return valueField.GetInt64Value();
                case NumericFieldType.SINGLE:
                    return valueField.GetSingleValue();
                case NumericFieldType.DOUBLE:
                    return valueField.GetDoubleValue();
                default:
                    // Strings, Decimal aren't numeric types
                    return valueField.GetStringValue();
            }
        }

        /// <summary>
        /// The member's name, such as "_userDefinedFields", holds a multi-valued field listing the
        /// names of other index fields. Each name that the index definition knows and marks
        /// readable becomes a dictionary entry; unknown or unreadable names are skipped.
        /// </summary>
        private IDictionary UnwrapProperties(MemberInfo memberInfo, Document foundDoc)
        {
            var keyField = foundDoc.GetFields(memberInfo.Name);

            // Create a temporary dictionary to load the data in from the index
            var temporaryDictionary = new Dictionary<string, object>();

            foreach (var dictionaryKeyField in keyField)
            {
                var fieldName = dictionaryKeyField.GetStringValue();
                IFieldDefinition indexFieldDefinition;

                if (_indexDefinition.Fields.TryGetValue(fieldName, out indexFieldDefinition) && ShouldRead(indexFieldDefinition.Options))
                {
                    var valueField = foundDoc.GetFields(fieldName ?? "");
                    var type = _indexDefinition.Fields[fieldName].Type;

                    // Fields typed as IEnumerable<string> keep all their values as a list, and
                    // every other type takes only its first field. A string-typed field does not
                    // match this check, because string implements IEnumerable<char>, not
                    // IEnumerable<string>.
                    var value = _indexDefinition.Fields[fieldName].Type != null && typeof(IEnumerable<string>).IsAssignableFrom(_indexDefinition.Fields[fieldName].Type)
                                ? valueField?.Select<IIndexableField, object>(x => x.GetStringValue()).ToList()
                                : GetSingleValue(type, valueField?.FirstOrDefault());

                    // A field name listed twice in the key field makes Add throw
                    // ArgumentException.
                    temporaryDictionary.Add(fieldName, value);
                }
            }

            return temporaryDictionary;
        }

        /// <summary>
        /// Unlike UnwrapValue, an unknown or null type falls back to the raw stored string instead
        /// of throwing, and for string and numeric types a missing field yields null.
        /// </summary>
        private object GetSingleValue(Type type, IIndexableField valueField)
        {
            if (type != null)
            {
                if (typeof(string).IsAssignableFrom(type))
                    return valueField?.GetStringValue();

                if (typeof(short).IsAssignableFrom(type))
                    return valueField?.GetInt16Value();

                if (typeof(int).IsAssignableFrom(type))
                    return valueField?.GetInt32Value();

                if (typeof(long).IsAssignableFrom(type))
                    return valueField?.GetInt64Value();

                if (typeof(float).IsAssignableFrom(type))
                    return valueField?.GetSingleValue();

                if (typeof(double).IsAssignableFrom(type))
                    return valueField?.GetDoubleValue();

                if (typeof(decimal).IsAssignableFrom(type))
                    return valueField != null ? DecimalFormatter.ParseDecimal(valueField.GetStringValue()) : default(decimal?);

                if (typeof(bool).IsAssignableFrom(type))
                    return bool.Parse(valueField?.GetStringValue());

                if (typeof(Guid).IsAssignableFrom(type))
                    return new Guid(valueField?.GetStringValue() ?? string.Empty);

                if (typeof(DateTime).IsAssignableFrom(type))
                    return DateTools.StringToDate(valueField?.GetStringValue());
            }

            return valueField?.GetStringValue();
        }

        public Dictionary<string, IFacetDefinition> GetFacets()
        {
            // Returns a fresh Dictionary, so callers can add or remove entries without changing
            // the collection the index definition returned.
            return _indexDefinition.GetFacets().ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }

        public LuceneSuggesterUtility GetAnalyzerUtility()
        {
            // A new utility is built on each call, bound to this deserializer's index location.
            return new LuceneSuggesterUtility(Location);
        }
    }
}
