using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Models;
using ZenvaLix.Search.NonGeneric;

namespace ZenvaLix.Search.ElasticSearch
{
    /// <summary>
    /// Derives index and alias names from the elements modelTypeName, indexDefinitionTypeName,
    /// uniqueHash, culture and side; each part is made filename safe and lower-cased, because the
    /// cluster requires lower-case index names.
    /// </summary>
    public class IndexLocation : Search.IndexLocation
    {
        public IndexLocation()
        {
            // default one for ElasticSearch
        }

        public IndexLocation(Search.IndexLocation index)
        {
            Elements = index.Elements;
        }

        /// <summary>
        /// Elements is kept as given here so the result of Merge is passed on unchanged.
        /// </summary>
        private IndexLocation(Dictionary<string, string> elements) : base(elements)
        {
            /* Using a private constructor to avoid accidentally initializing the super with an empty dictionary,
             * for the sake of sub-classes. */
        }

        public new IndexLocation Index( NonGeneric.IIndex index )
        {
            return new ZenvaLix.Search.ElasticSearch.IndexLocation( base.Index( index ) );
        }

        public new IndexLocation Culture( CultureInfo culture )
        {
            return new IndexLocation( base.Culture( culture ) );
        }

        /// <summary>
        /// Adds an identifier to <see cref="Elements"/>. It's used in <see cref="FullPath"/>.
        /// </summary>
        public   IndexLocation Side( string side )
        {
            // The element key is the text "side", taken from the parameter name, and FullPath
            // reads it back by that key; renaming the parameter changes the key.
            return new IndexLocation( Elements.Merge(  new Dictionary<string, string>{{nameof(side), side}}));
        }

        public IndexLocation Side( Models.Side side )
        {
            return Side( side.ToString() );
        }

        /// <summary>
        /// Returns the read alias, which includes the culture and the root path.
        /// </summary>
        public string ReadAlias =>
            string.Join( "-",
                new[] { BaseIndexName, AliasPostfix }
                    .Select( CryptoExtensions.FilenameSafe )
                    .Select( s => s.ToLowerInvariant() ) );

        /// <summary>
        /// Returns the write alias, which includes the culture and the root path.
        /// </summary>
        public string WriteAlias =>
            string.Join( "-",
                new[] { BaseIndexName, WriteAliasPostfix }
                    .Select( CryptoExtensions.FilenameSafe )
                    .Select( s => s.ToLowerInvariant() ) );
        /// <summary>
        /// Returns the base index name which includes the culture and the root path.
        /// </summary>
        protected string BaseIndexName =>
            string.Join( "-",
                new[]
                    {
                        Elements[ "modelTypeName" ], Elements[ "indexDefinitionTypeName" ],
                        Elements[ "uniqueHash" ], Elements[ "culture" ]
                    }.Select( CryptoExtensions.FilenameSafe )
                    .Select( s => s.ToLowerInvariant() ) );

        /// <summary>
        /// Returns the full index name which includes the culture and the side, and the root path.
        /// </summary>
        public override string FullPath =>
            string.Join( "-",
                new[] { BaseIndexName, Elements[ "side" ] }
                    .Select( CryptoExtensions.FilenameSafe )
                    .Select( s => s.ToLowerInvariant() ) );

        /// <summary>
        /// The aliases leave out the side, so one read and one write alias per culture can be moved
        /// between the two sides' indexes.
        /// </summary>
        const string AliasPostfix = "read";
        const string WriteAliasPostfix = "write";
    }
}
