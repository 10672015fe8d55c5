/*
 * Describes how one property of T is indexed: its CLR type, index option flags, optional facet,
 * suggestion flag and per-culture display names. Exclude, DontStore, FullText and Suggestable
 * change this instance and return it, so calls chain and their effects accumulate.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZenvaLix.Search
{
    public class FieldDefinition<T> : IFieldDefinition
    {
        private readonly IIndexDefinition<T> _indexDefinition;
        private readonly string _name;
        private Type _type;
        private IndexOptions _indexOptions;
        private FacetDefinition<T> _facet;
        private bool _isSuggestable;
        private readonly IDictionary<string, string> _displayNames;

        /// <summary>
        /// Name is assigned before the null-type check so the exception message can name the
        /// missing property. A null type throws before any other field is set.
        /// </summary>
        public FieldDefinition(IIndexDefinition<T> indexDefinition, string name, Type type, IndexOptions indexOptions)
        {
            _name = name;
            if (type == null)
            {
                throw new NullReferenceException("I was scanning the " + typeof(T).Name + " for a property called " + _name + ", but it was not defined.");
            }
            _type = type;
            _indexOptions = indexOptions;

            _indexDefinition = indexDefinition;

            _displayNames = new Dictionary<string, string>();
        }

        public string Name => _name;

        public Type Type { get => _type; set => _type = value; }

        public IndexOptions Options { get => _indexOptions; set => _indexOptions = value; }

        public IDictionary<string, string> DisplayNames => _displayNames;

        public bool IsSuggestable => _isSuggestable;

        /// <summary>
        /// This counts arrays, List&lt;T&gt; and Dictionary&lt;TKey,TValue&gt;, which implement the
        /// non-generic ICollection or IDictionary. A type with only generic collection interfaces,
        /// such as HashSet&lt;T&gt;, gives false.
        /// </summary>
        public bool HasMultipleValues => typeof(ICollection).IsAssignableFrom(_type) || typeof(IDictionary).IsAssignableFrom(_type);

        public IIndexDefinition<T> IndexDefinition => _indexDefinition;

        public FacetDefinition<T> Facet { get => _facet; set => _facet = value; }

        public FacetDefinition<T> GetFacet()
        {
            return _facet;
        }

        public FieldDefinition<T> Exclude()
        {
            _indexOptions |= IndexOptions.Exclude;
            return this;
        }

        public FieldDefinition<T> DontStore()
        {
            _indexOptions |= IndexOptions.DontStore;
            return this;
        }

        public FieldDefinition<T> FullText()
        {
            _indexOptions |= IndexOptions.FullText;
            return this;
        }

        public FieldDefinition<T> Suggestable()
        {
            _isSuggestable = true;
            return this;
        }

        /// <summary>
        /// Tries the exact culture key, then the entry under the empty key, then Name. With "" =
        /// "Price" and "da-DK" = "Pris", "da-DK" gives "Pris" and "en-US" gives "Price". Keys match
        /// case-sensitively, and a null code throws ArgumentNullException.
        /// </summary>
        public string GetDisplayName(string cultureCode)
        {
            if (_displayNames.ContainsKey(cultureCode))
            {
                return _displayNames[cultureCode];
            }
            else if (_displayNames.ContainsKey(""))
            {
                return _displayNames[""];
            }
            return Name;
        }
    }
}
