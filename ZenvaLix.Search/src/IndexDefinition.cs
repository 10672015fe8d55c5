using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Facets;

namespace ZenvaLix.Search
{
    /// <summary>
    /// Represents the lucene definition to be used for fields, facets and so forth, from a given type.
    /// </summary>
    /// <typeparam name="T">Type where the fields should be mapped from.</typeparam>
    public class IndexDefinition<T> : IIndexDefinition<T>
    {
        /// <summary>
        /// Keyed by field name; created lazily on first access through FieldTypes, so an unused
        /// definition never allocates it.
        /// </summary>
        private Dictionary<string, Type> _fieldTypes;
        private Dictionary<string, IndexOptions> _fields;
        private Dictionary<string, FacetOptions> _facets;

        /// <summary>
        /// Lazily created through SuggestionFields; stays null until first read.
        /// </summary>
        private List<string> _suggestionFields;
        /// <summary>
        /// Provides access to the fields in the definition where their values are used to create index items. This includes the field
        /// name in its key and a IndexOptions value in the setting.
        /// </summary>
        public Dictionary<string, IndexOptions> Fields => _fields ?? (_fields = new Dictionary<string, IndexOptions>());

        public string IdFieldName { get; set; }

        public string PricesFieldName { get; set; }

        /// <summary>
        /// Provides access to the FacetOptions in the definition. The key denotes the field name that is considered to be a facet and must correlate
        /// with a field.
        /// </summary>
        public Dictionary<string, FacetOptions> Facets => _facets ?? (_facets = new Dictionary<string, FacetOptions>());

        public Dictionary<string, Type> FieldTypes => _fieldTypes ?? (_fieldTypes = new Dictionary<string, Type>());

        public List<string> SuggestionFields => _suggestionFields ?? (_suggestionFields = new List<string>());

        /// <summary>
        /// Takes all properties on the type, and assumes that all these fields should be added to the index, and analyzed to do that.
        /// </summary>
        /// <returns>The definition itself, to allow a fluent interface.</returns>
        public IndexDefinition<T> InferFromType()
        {
            // Indexer properties are skipped because they take parameters and cannot be read as a
            // single field value.
            foreach (var prop in typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public).OfType<System.Reflection.PropertyInfo>().Where(prop => prop.GetIndexParameters().Length == 0))
            {
                // Assignment rather than Add, so calling this twice, or after Field, resets each
                // property to IndexOptions.None instead of throwing on a duplicate key.
                Fields[prop.Name] = IndexOptions.None;
            }
            return this;
        }

        /// <summary>
        /// Takes an xml document representing an index definition, and generates an index definition
        /// from it.
        /// </summary>
        /// <param name="xml">The xml string</param>
        /// <example>
        /// var xml = &lt;indexdefinition type="Zenvalix.Search.Models.Product"&gt;
        ///         &lt;field name="displayname" analyze="true" store="false" payloads="true" /&gt; 
        ///         &lt;field name="url" analyze="false" store="true" payloads="false" /&gt;
        ///     &lt;/indexdefinition&gt;
        ///
        /// var indexdef = Zenvalix.Search.IndexDefinition&lt;Zenvalix.Search.Models.Product&gt;.FromXml(xml));
        /// </example>
        /// <returns>An index definition, resulting from the provided xml document.</returns>
        public static IndexDefinition<T> FromXml(string xml)
        {
            XDocument xDocument = XDocument.Parse(xml);
            IndexDefinition<T> indexDefinition = new IndexDefinition<T>();
            // Element names match regardless of case, so "Field" and "field" are treated alike.
            foreach (var field in xDocument.Document.DescendantsCaseInsensitive("field"))
            {
                IndexOptions options = IndexOptions.None;
                foreach (var attr in field.Attributes())
                {
                    IndexOptions prop;
                    // Any attribute whose name parses as an IndexOptions member, ignoring case,
                    // toggles that flag; "name" and other unknown attributes are skipped.
                    if (Enum.TryParse(attr.Name.LocalName, true, out prop))
                    {
                        // Every value other than "false" sets the flag, so analyze="no" or
                        // analyze="" still turns Analyze on.
                        if (attr.Value.ToLower() != "false")
                            options |= prop;
                        else
                            options &= ~prop;
                    }
                }
                // A field element without a name attribute throws NullReferenceException here.
                indexDefinition.Field(field.Attribute("name").Value, options);
            }

            // When several id elements exist, each call to IdField replaces the last, so the final
            // one wins.
            foreach (var idField in xDocument.Document.DescendantsCaseInsensitive("id"))
            {
                indexDefinition.IdField(idField.Attribute("name").Value);
            }

            foreach (var facetElement in xDocument.Document.DescendantsCaseInsensitive("facet"))
            {
                var facetName = facetElement.Attribute("name").Value;
                var facetOptions = new FacetOptions();
                // Only the first hasmultiplevalue element counts; a value that does not parse as a
                // bool leaves the default.
                var multi = facetElement.DescendantsCaseInsensitive("hasmultiplevalue").FirstOrDefault();
                bool hasMultiple;
                if (multi != null && bool.TryParse(multi.Value, out hasMultiple))
                {
                    facetOptions.HasMultipleValue = hasMultiple;
                }

                var ranges = facetElement.DescendantsCaseInsensitive("ranges");
                if (ranges.Any())
                {
                    // Ranges stays null when no ranges element exists, so callers must handle a
                    // null list.
                    facetOptions.Ranges = new List<Range>();
                }
                foreach (var range in ranges)
                {
                    var rangeDefinition = new Range();
                    var label = range.DescendantsCaseInsensitive("label").FirstOrDefault();
                    Range parsedLabel;
                    // A label that parses as a complete range wins, and any from and to elements
                    // are then ignored; a ranges element without a label throws here.
                    if (Range.TryParseLabel(label.Value, out parsedLabel))
                    {
                        facetOptions.Ranges.Add(parsedLabel);
                        continue;
                    }
                    rangeDefinition.Label = label.Value;
                    var from = range.DescendantsCaseInsensitive("from").FirstOrDefault();
                    double fromVal;
                    // From and To stay unset when missing or not numeric. Parsing uses the current
                    // culture, so "1,5" and "1.5" may read differently on different machines.
                    if (from != null && double.TryParse(from.Value, out fromVal))
                    {
                        rangeDefinition.From = fromVal;
                    }
                    var to = range.DescendantsCaseInsensitive("to").FirstOrDefault();
                    double toValue;
                    if (to != null && double.TryParse(to.Value, out toValue))
                    {
                        rangeDefinition.To = toValue;
                    }
                    facetOptions.Ranges.Add(rangeDefinition);
                }

                // Add throws ArgumentException when two facet elements share a name.
                indexDefinition.Facets.Add(facetName, facetOptions);
            }
            return indexDefinition;
        }

        /// <summary>
        /// Projects from T to a known ID field
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public string GetId(T x)
        {
            if (IdFieldName != null)
            {
                var properties = typeof (T).GetProperties(BindingFlags.Instance | BindingFlags.Public).ToLookup(prop => prop.Name);
                // SingleOrDefault returns null when no public property has this name; property
                // names are case sensitive here.
                if (properties[IdFieldName].SingleOrDefault() != null)
                {
                    // A null id property value throws NullReferenceException on ToString.
                    return properties[IdFieldName].Single().GetValue(x).ToString();
                }

                var dynamic = x as System.Dynamic.DynamicObject;
                object value;
                // Falls back to dynamic member lookup for DynamicObject items that have no
                // matching static property.
                if (dynamic != null && dynamic.TryGetMember(new Models.RuntimeGetMemberBinder(IdFieldName), out value))
                {
                    // The cast throws when the dynamic member is not a string.
                    return (string) value;
                }
            }
            
            // Reached when IdFieldName is null or neither lookup finds the member.
            throw new MissingFieldException("A type used to create an index must have a way to let its Id known. Either you must register a lambda accessing the id field, or you must pass the name of the id field.");
        }

        public Type ModelType => typeof(T);

        string NonGeneric.IIndexDefinition.GetId(object x)
        {
            return GetId((T)x);
        }

        /// <summary>
        /// Built from the registered options and type of the field; the type is read from the
        /// property of T with that name when none was registered. Null when no field of that name
        /// is registered.
        /// </summary>
        Dictionary<string, IFieldDefinition> NonGeneric.IIndexDefinition.Fields => Fields.Keys.ToDictionary(name => name, GetFieldDefinition);

        public IFieldDefinition GetFieldDefinition(string name)
        {
            if (name == null || !Fields.TryGetValue(name, out var options))
            {
                return null;
            }

            return new FieldDefinition<T>(this, name, GetFieldType(name), options);
        }

        /// <summary>
        /// One facet definition per registered facet, carrying its ranges (none when the facet has
        /// no ranges element).
        /// </summary>
        public Dictionary<string, IFacetDefinition> GetFacets()
        {
            return Facets.ToDictionary(facet => facet.Key, facet => (IFacetDefinition)new FacetDefinition<T>(
                new FieldDefinition<T>(this, facet.Key, facet.Value.FacetFieldType ?? GetFieldType(facet.Key),
                    Fields.TryGetValue(facet.Key, out var options) ? options : IndexOptions.None))
            {
                Ranges = facet.Value.Ranges ?? new List<Range>()
            });
        }

        /// <summary>
        /// User defined fields registered by name only have no property, so they are taken as object.
        /// </summary>
        private Type GetFieldType(string name)
        {
            return FieldTypes.TryGetValue(name, out var type)
                ? type
                : typeof(T).GetProperty(name, BindingFlags.Instance | BindingFlags.Public)?.PropertyType ?? typeof(object);
        }
    }
}
