/*
 * Maps stored Lucene documents back into typed model objects and exposes an index definition's
 * settings to query code. The constructor takes an index definition and a location, and derives
 * the analyzer, location URI and facet configuration from them. UnwrapDocument is the main path:
 * it walks the definition's readable fields, matches each to a public property of the target type
 * by exact name, and sends it to a scalar, list, dictionary or dynamic converter based on the
 * property's type. Afterwards a private `_userDefinedFields` dictionary, if the type declares one,
 * is filled from fields that the definition also lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.Facet;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Lucene.Net.Util;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Facets;
using ZenvaLix.Search.Lucene.Extensions;
using ZenvaLix.Search.Models;

namespace ZenvaLix.Search.Lucene.Indexes
{
    /// <summary>
    /// Generic over the indexed model type; `T` appears only in exception messages, while
    /// UnwrapDocument can build any `T2`.
    /// </summary>
    public class LuceneIndexReader<T> : ILuceneIndexReader
    {

        /// <summary>
        /// Supplies the field names with their IndexOptions, the optional CLR types per field,
        /// facet options and the prices field name that the methods below read.
        /// </summary>
        private readonly IIndexDefinition<T> _indexDefinition;

        /// <summary>
        /// Kept so GetAnalyzerUtility can build a suggester utility for the same index location.
        /// </summary>
        private readonly LuceneIndexLocation<T> _indexLocation;

        /// <summary>
        /// Chosen from the location's culture, so phrase queries split text the way that culture's
        /// analyzer does.
        /// </summary>
        private Analyzer Analyzer { get; }

        /// <summary>
        /// Built once from the index definition in the constructor and exposed for facet handling.
        /// </summary>
        public FacetsConfig FacetsConfig { get; }

        /// <summary>
        /// Copied from the index location in the constructor; derived readers may reassign it
        /// through the protected setter.
        /// </summary>
        public Uri Location { get; protected set; }

        internal LuceneIndexReader(IIndexDefinition<T> indexDefinition, LuceneIndexLocation<T> indexLocation)
        {
            _indexDefinition = indexDefinition;
            _indexLocation = indexLocation;
            
            Analyzer = indexLocation.CultureInfo.GetAnalyzer();
            
            Location = indexLocation.Location;
            
            FacetsConfig = indexDefinition.GetFacetsConfig();
        }

        /// <summary>
        /// The analyzer turns the raw text into terms, and the phrase query matches those terms in
        /// order. Slop is how many position moves are tolerated: with slop 0 "red shoe" matches
        /// only adjacent terms, with slop 1 one extra term may sit between them.
        /// </summary>
        public Query CreateFullTextQuery(string fieldName, string fieldValue, int slop)
        {
            return new QueryBuilder(Analyzer).CreatePhraseQuery(fieldName, fieldValue, slop);
        }

        public T2 UnwrapDocument<T2>(Document document)
        {
            // Needs a public parameterless constructor on T2; otherwise Activator throws before
            // any field is read.
            var model = Activator.CreateInstance<T2>();

            // Only fields that ShouldRead accepts are mapped; fields flagged ExcludeTermVector or
            // ExcludeDocument are never read back into the model.
            IEnumerable<string> fieldNames = _indexDefinition
                .Fields
                .Where(x => ShouldRead(x.Value))
                .Select(x => x.Key);
            
            // A lookup rather than a dictionary, so a missing name yields an empty sequence
            // instead of throwing; names match case-sensitively.
            ILookup<string, PropertyInfo> properties = typeof(T2)
                .GetProperties()
                .ToLookup(p => p.Name);
            
            foreach (string fieldName in fieldNames)
            {
                // SingleOrDefault throws if two public properties share this name, for example a
                // property hidden with `new` in a derived class.
                PropertyInfo propertyInfo = properties[fieldName].SingleOrDefault();
                if (propertyInfo != null)
                {
                    // The dictionary test comes before the list test, so a type that passes both
                    // checks is read as a dictionary.
                    if (propertyInfo.PropertyType.IsDictionary())
                    {
                        var dictionary = UnwrapDictionary(propertyInfo, document);

                        propertyInfo.SetValue(model, dictionary, null);
                    }
                    else if (propertyInfo.PropertyType.IsList())
                    {
                        var list = UnwrapList(propertyInfo, document);

                        propertyInfo.SetValue(model, list, null);
                    }
                    else
                    {
                        // UnwrapValue returns null when the document lacks the field; reflection
                        // then leaves a reference or nullable property null and sets a
                        // non-nullable value-type property to its default.
                        var targetValue = UnwrapValue(propertyInfo, document);

                        propertyInfo.SetValue(model, targetValue, null);
                    }
                }
                else
                {
                    // A field with no matching property is kept only when the model derives from
                    // DynamicObject; for any other model it is silently skipped.
                    var dynamicModel = model as DynamicObject;

                    if (dynamicModel != null)
                    {
                        var targetValue = UnwrapDynamicValue(fieldName, document);

                        // The base DynamicObject.TrySetMember returns false, so a dynamic model
                        // that does not override it makes every unmatched field end in the
                        // exception below.
                        bool result = dynamicModel.TrySetMember(new RuntimeSetMemberBinder(fieldName), targetValue);

                        if (!result)
                        {
                            throw new NotSupportedException("Dynamic member could not be set.");
                        }
                    }
                }
            }

            // Looked up by this exact private name with NonPublic|Instance, which finds only a
            // field declared on T2 itself, not a private field of a base class.
            var userDefinedFields = typeof(T2).GetField("_userDefinedFields", BindingFlags.NonPublic | BindingFlags.Instance);

            if (userDefinedFields != null && userDefinedFields.FieldType.IsDictionary())
            {
                // Runs after all properties are set, so it reads the document again independently
                // of the property loop above.
                var dictionary = UnwrapProperties(userDefinedFields, document);

                userDefinedFields.SetValue(model, dictionary);
            }

            return model;
        }

        /// <summary>
        /// IndexOptions is a flags value; a field is readable only if neither exclusion bit is set,
        /// whatever other bits it carries.
        /// </summary>
        private bool ShouldRead(IndexOptions field)
        {
            return !field.HasFlag(IndexOptions.ExcludeTermVector) && !field.HasFlag(IndexOptions.ExcludeDocument);
        }

        private object UnwrapValue(PropertyInfo propertyInfo, Document foundDoc)
        {
            // Returning early means a missing field never reaches the parsers below, which call
            // GetField without a null check.
            if (foundDoc.GetField(propertyInfo.Name) == null)
            {
                return null;
            }

            Type propertyType = propertyInfo.PropertyType;

            // The non-nullable checks come first; `typeof(int).IsAssignableFrom(typeof(int?))` is
            // false, so nullable properties fall through to the second block.
            if (typeof(string).IsAssignableFrom(propertyType))
            {
                return foundDoc.GetField(propertyInfo.Name)?.GetStringValue();
            }
            if (typeof(short).IsAssignableFrom(propertyType))
            {
                return foundDoc.GetField(propertyInfo.Name).GetInt16Value();
            }
            if (typeof(int).IsAssignableFrom(propertyType))
            {
                return foundDoc.GetField(propertyInfo.Name).GetInt32Value();
            }
            if (typeof(long).IsAssignableFrom(propertyType))
            {
                return foundDoc.GetField(propertyInfo.Name).GetInt64Value();
            }
            if (typeof(float).IsAssignableFrom(propertyType))
            {
                return foundDoc.GetField(propertyInfo.Name).GetSingleValue();
            }
            if (typeof(double).IsAssignableFrom(propertyType))
            {
                return foundDoc.GetField(propertyInfo.Name).GetDoubleValue();
            }
            // Decimals are read from the stored string through DecimalFormatter rather than from a
            // numeric value, unlike the integral and floating types above.
            if (typeof(decimal).IsAssignableFrom(propertyType))
            {
                return DecimalFormatter.ParseDecimal(foundDoc.GetField(propertyInfo.Name).GetStringValue());
            }
            if (typeof(bool).IsAssignableFrom(propertyType))
            {
                return bool.Parse(foundDoc.GetField(propertyInfo.Name).GetStringValue());
            }
            if (typeof(Guid).IsAssignableFrom(propertyType))
            {
                return new Guid(foundDoc.GetField(propertyInfo.Name).GetStringValue());
            }
            if (typeof(DateTime).IsAssignableFrom(propertyType))
            {
                // Lucene's DateTools string form is expected here; a string in another layout
                // throws during parsing.
                return DateTools.StringToDate(foundDoc.GetField(propertyInfo.Name).GetStringValue());
            }
            if (propertyType.IsEnum)
            {
                // Enums are stored as their numeric text, so "2" gives the Int32 2, not a named
                // member.
                return Convert.ToInt32(foundDoc.GetField(propertyInfo.Name).GetStringValue());
            }

            // Nullable value types are read the same way as their non-nullable forms; the null
            // case has already been handled by the early return.
            if (typeof(short?).IsAssignableFrom(propertyType))
            {
                return foundDoc.GetField(propertyInfo.Name).GetInt16Value();
            }
            if (typeof(int?).IsAssignableFrom(propertyType))
            {
                return foundDoc.GetField(propertyInfo.Name).GetInt32Value();
            }
            if (typeof(long?).IsAssignableFrom(propertyType))
            {
                return foundDoc.GetField(propertyInfo.Name).GetInt64Value();
            }
            if (typeof(float?).IsAssignableFrom(propertyType))
            {
                return foundDoc.GetField(propertyInfo.Name).GetSingleValue();
            }
            if (typeof(double?).IsAssignableFrom(propertyType))
            {
                return foundDoc.GetField(propertyInfo.Name).GetDoubleValue();
            }
            if (typeof(decimal?).IsAssignableFrom(propertyType))
            {
                return DecimalFormatter.ParseDecimal(foundDoc.GetField(propertyInfo.Name).GetStringValue());
            }
            if (typeof(bool?).IsAssignableFrom(propertyType))
            {
                return bool.Parse(foundDoc.GetField(propertyInfo.Name).GetStringValue());
            }
            if (typeof(Guid?).IsAssignableFrom(propertyType))
            {
                return new Guid(foundDoc.GetField(propertyInfo.Name).GetStringValue());
            }
            if (typeof(DateTime?).IsAssignableFrom(propertyType))
            {
                return DateTools.StringToDate(foundDoc.GetField(propertyInfo.Name).GetStringValue());
            }

            // Reached by any type not listed above, such as a nested class or a nullable enum,
            // because `IsEnum` is false for `Nullable<TEnum>`.
            throw new NotSupportedException("While trying to populate a " + typeof(T).Name + ", I stumbled upon a " + propertyInfo.PropertyType.Name + " property that I don't know how to handle.");
        }

        /// <summary>
        /// A multi-valued field is stored as several fields with one name; GetFields returns them
        /// all and each branch converts every value and materializes a List. No matching fields
        /// gives an empty list.
        /// </summary>
        private IEnumerable UnwrapList(PropertyInfo propertyInfo, Document foundDoc)
        {
            Type propertyType = propertyInfo.PropertyType;

            if (typeof(IEnumerable<string>).IsAssignableFrom(propertyType))
            {
                IEnumerable<string> fieldValues = foundDoc.GetFields(propertyInfo.Name)
                    .Select(x => x.GetStringValue())
                    .ToList();

                return fieldValues;
            }
            if (typeof(IEnumerable<short>).IsAssignableFrom(propertyType))
            {
                // `.Value` throws InvalidOperationException when a stored value has no numeric
                // form, so a text value in a numeric list fails the whole read.
                IEnumerable<short> fieldValues = foundDoc.GetFields(propertyInfo.Name)
                    .Select(x => x.GetInt16Value().Value)
                    .ToList();

                return fieldValues;
            }
            if (typeof(IEnumerable<int>).IsAssignableFrom(propertyType))
            {
                IEnumerable<int> fieldValues = foundDoc.GetFields(propertyInfo.Name)
                    .Select(x => x.GetInt32Value().Value)
                    .ToList();

                return fieldValues;
            }
            if (typeof(IEnumerable<long>).IsAssignableFrom(propertyType))
            {
                IEnumerable<long> fieldValues = foundDoc.GetFields(propertyInfo.Name)
                    .Select(x => x.GetInt64Value().Value)
                    .ToList();

                return fieldValues;
            }
            if (typeof(IEnumerable<float>).IsAssignableFrom(propertyType))
            {
                IEnumerable<float> fieldValues = foundDoc.GetFields(propertyInfo.Name)
                    .Select(x => x.GetSingleValue().Value)
                    .ToList();

                return fieldValues;
            }
            if (typeof(IEnumerable<double>).IsAssignableFrom(propertyType))
            {
                IEnumerable<double> fieldValues = foundDoc.GetFields(propertyInfo.Name)
                    .Select(x => x.GetDoubleValue().Value)
                    .ToList();

                return fieldValues;
            }
            // Unlike scalar decimals, list decimals come from the numeric double value, so
            // precision is limited to what a double holds; a field with no double value converts
            // to 0.
            if (typeof(IEnumerable<decimal>).IsAssignableFrom(propertyType))
            {
                IEnumerable<decimal> fieldValues = foundDoc.GetFields(propertyInfo.Name)
                    .Select(x => Convert.ToDecimal(x.GetDoubleValue()))
                    .ToList();

                return fieldValues;
            }
            if (typeof(IEnumerable<bool>).IsAssignableFrom(propertyType))
            {
                IEnumerable<bool> fieldValues = foundDoc.GetFields(propertyInfo.Name)
                    .Select(x => bool.Parse(x.GetStringValue()))
                    .ToList();

                return fieldValues;
            }
            if (typeof(IEnumerable<Guid>).IsAssignableFrom(propertyType))
            {
                IEnumerable<Guid> fieldValues = foundDoc.GetFields(propertyInfo.Name)
                    .Select(x => new Guid(x.GetStringValue()))
                    .ToList();

                return fieldValues;
            }
            if (typeof(IEnumerable<DateTime>).IsAssignableFrom(propertyType))
            {
                IEnumerable<DateTime> fieldValues = foundDoc.GetFields(propertyInfo.Name)
                    .Select(x => DateTools.StringToDate(x.GetStringValue()))
                    .ToList();

                return fieldValues;
            }

            // Reached for element types not listed above, including nullable elements and nested
            // collections.
            throw new NotSupportedException("While trying to populate a " + typeof(T).Name + ", I stumbled upon a " + propertyInfo.PropertyType.Name + " property that I don't know how to handle.");
        }

        /// <summary>
        /// Each key is stored as a value of the field named after the property, and its value sits
        /// in a separate field named by that key. Example: fields Attrs="color", Attrs="size",
        /// color="red", size="L" give {color: "red", size: "L"}.
        /// </summary>
        private IDictionary UnwrapDictionary(PropertyInfo propertyInfo, Document foundDoc)
        {
            // The key type argument only appears in the error message; keys are always strings
            // taken from stored values. A type without two generic arguments throws
            // IndexOutOfRangeException here.
            Type dictionaryGenericType1 = propertyInfo.PropertyType.GetGenericArguments()[0];
            Type dictionaryGenericType2 = propertyInfo.PropertyType.GetGenericArguments()[1];

            var foundDictionaryKeys = foundDoc.GetFields(propertyInfo.Name);

            var dictionary = new Dictionary<string, string>();

            foreach (var foundDictionaryKey in foundDictionaryKeys)
            {
                var foundKey = foundDictionaryKey.GetStringValue();
                // A null key is looked up under the empty name instead of passing null to
                // GetField.
                var foundValue = foundDoc.GetField(foundKey ?? "" /* So we don't go no-where! */);

                // A key with no matching value field stops the whole document read rather than
                // being skipped.
                if (foundValue == null)
                {
                    throw new MissingFieldException("I was searching for " + typeof(T).Name + " which has '" + propertyInfo.Name + "' as a dictionary member. But I could not find the value for this key '" + foundDictionaryKey.Name + "-" + foundKey + "' in the search index. Perhaps the search index is stale?");
                }

                // A key stored twice makes Dictionary.Add throw ArgumentException.
                dictionary.Add(foundKey, foundValue.GetStringValue());
            }

            Type dictionaryIndexedType = dictionaryGenericType2;
           
            IDictionary result;

            // Values are first gathered as strings and then converted to the declared value type;
            // `Convert` parses these strings with the current culture.
            if (typeof(string).IsAssignableFrom(dictionaryIndexedType))
            {
                result = dictionary;
            }
            else if (typeof(int).IsAssignableFrom(dictionaryIndexedType))
            {
                result = dictionary.ToDictionary(x => x.Key, x => Convert.ToInt32(x.Value));
            }
            else if (typeof(short).IsAssignableFrom(dictionaryIndexedType))
            {
                result = dictionary.ToDictionary(x => x.Key, x => Convert.ToInt16(x.Value));
            }
            else if (typeof(long).IsAssignableFrom(dictionaryIndexedType))
            {
                result = dictionary.ToDictionary(x => x.Key, x => Convert.ToInt64(x.Value));
            }
            else if (typeof(float).IsAssignableFrom(dictionaryIndexedType))
            {
                result = dictionary.ToDictionary(x => x.Key, x => Convert.ToSingle(x.Value));
            }
            else if (typeof(double).IsAssignableFrom(dictionaryIndexedType))
            {
                result = dictionary.ToDictionary(x => x.Key, x => Convert.ToDouble(x.Value));
            }
            else if (typeof(decimal).IsAssignableFrom(dictionaryIndexedType))
            {
                result = dictionary.ToDictionary(x => x.Key, x => DecimalFormatter.ParseDecimal(x.Value));
            }
            else if (typeof(bool).IsAssignableFrom(dictionaryIndexedType))
            {
                result = dictionary.ToDictionary(x => x.Key, x => Convert.ToBoolean(x.Value));
            }
            else if (typeof(Guid).IsAssignableFrom(dictionaryIndexedType))
            {
                result = dictionary.ToDictionary(x => x.Key, x => new Guid(x.Value));
            }
            else if (typeof(DateTime).IsAssignableFrom(dictionaryIndexedType))
            {
                result = dictionary.ToDictionary(x => x.Key, x => DateTools.StringToDate(x.Value));
            }
            else
            {
                // The result is always a `Dictionary<string, X>`, so a property whose key type is
                // not string cannot receive it through the SetValue call in UnwrapDocument.
                throw new NotSupportedException("Dictionary<" + dictionaryGenericType1.Name + "," + dictionaryGenericType2.Name + "> is not supported.");
            }

            return result;
        }

        /// <summary>
        /// Chooses the boxed CLR type from the stored field's numeric type, so a dynamic member
        /// gets a short, int, long, float or double, and text otherwise. A field absent from the
        /// document makes `f` null and the switch throws.
        /// </summary>
        private object UnwrapDynamicValue(string propertyName, Document foundDoc)
        {
            IIndexableField f = foundDoc.GetField(propertyName);
            
            switch (f.NumericType)
            {
                case NumericFieldType.INT16:
                    return f.GetInt16Value();
                    
                case NumericFieldType.INT32:
                    return f.GetInt32Value();
                    
                case NumericFieldType.INT64:
                    return f.GetInt64Value();
                    
                case NumericFieldType.SINGLE:
                    return f.GetSingleValue();
                    
                case NumericFieldType.DOUBLE:
                    return f.GetDoubleValue();
                    
                default:
                    return f.GetStringValue();
                    
            }
        }

        /// <summary>
        /// Same key-field layout as UnwrapDictionary, but the list of keys is stored under the name
        /// of the `_userDefinedFields` member.
        /// </summary>
        private IDictionary UnwrapProperties(MemberInfo memberInfo, Document foundDoc)
        {
            var foundDictionaryKeys = foundDoc.GetFields(memberInfo.Name);

            var dictionary = new Dictionary<string, object>();

            foreach(var foundDictionaryKey in foundDictionaryKeys)
            {
                var foundKey = foundDictionaryKey.GetStringValue();

                IndexOptions storedAs;
                // Keys unknown to the index definition, or marked as not readable, are left out,
                // so the dictionary holds only fields the definition lists.
                if (_indexDefinition.Fields.TryGetValue(foundKey, out storedAs) && ShouldRead(storedAs))
                {
                    var foundValue = foundDoc.GetField(foundKey ?? "");

                    if (foundValue == null)
                    {
                        throw new MissingFieldException("I was searching for " + typeof(T).Name + " which has '" + memberInfo.Name + "' as a dictionary member. But I could not find the value for this key '" + foundKey + "' in the search index. Perhaps the search index is stale?");
                    }

                    object value;
                    
                    // Without a registered CLR type the raw string is kept; with one, the value is
                    // converted to that type, and any unrecognised type falls back to the string.
                    if (!_indexDefinition.FieldTypes.ContainsKey(foundKey))
                    {
                        value = foundValue.GetStringValue();
                    }
                    else
                    {
                        Type fieldType = _indexDefinition.FieldTypes[foundKey];
                        
                        if (typeof(string).IsAssignableFrom(fieldType)) 
                        {
                            value = foundValue?.GetStringValue();
                        }
                        else if (typeof(short).IsAssignableFrom(fieldType))
                        {
                            value = foundValue?.GetInt16Value();
                        }
                        else if (typeof(int).IsAssignableFrom(fieldType))
                        {
                            value = foundValue?.GetInt32Value();
                        }
                        else if (typeof(long).IsAssignableFrom(fieldType))
                        {
                            value = foundValue?.GetInt64Value();
                        }
                        else if (typeof(float).IsAssignableFrom(fieldType))
                        {
                            value = foundValue?.GetSingleValue();
                        }
                        else if (typeof(double).IsAssignableFrom(fieldType))
                        {
                            value = foundValue?.GetDoubleValue();
                        }
                        else if (typeof(decimal).IsAssignableFrom(fieldType))
                        {
                            // The nullable cast gives both branches of the conditional one type,
                            // so the result boxes as a decimal.
                            value = foundValue==null? (decimal?)null:DecimalFormatter.ParseDecimal(foundValue.GetStringValue());
                        }
                        else if (typeof(bool).IsAssignableFrom(fieldType))
                        {
                            value = bool.Parse(foundValue?.GetStringValue());
                        }
                        else if (typeof(Guid).IsAssignableFrom(fieldType))
                        {
                            value = new Guid(foundValue?.GetStringValue());
                        }
                        else if (typeof(DateTime).IsAssignableFrom(fieldType))
                        {
                            value = DateTools.StringToDate(foundValue?.GetStringValue());
                        }
                        else
                        {
                            value = foundValue.GetStringValue();
                        }
                    }
                    
                    // A key listed twice under the member name makes Add throw ArgumentException.
                    dictionary.Add(foundKey, value);
                }
            }

            // Empty when the member has no stored key fields or none pass the definition filter.
            return dictionary;
        }

        public Dictionary<string, FacetOptions> GetFacetsOptions()
        {
            return _indexDefinition.Facets;
        }

        public Dictionary<string, Type> GetFieldTypes()
        {
            return _indexDefinition.FieldTypes;
        }

        /// <summary>
        /// The out value is always assigned, even when the method returns false, and is then null.
        /// </summary>
        public bool HasPrices(out string pricesFieldName)
        {
            pricesFieldName = _indexDefinition.PricesFieldName;

            return pricesFieldName != null;
        }

        /// <summary>
        /// Builds a new utility on every call, bound to this reader's index location.
        /// </summary>
        public LuceneSuggesterUtility GetAnalyzerUtility()
        {
            return new LuceneSuggesterUtility(_indexLocation);
        }
    }
}
