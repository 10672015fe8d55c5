/*
 * Wraps another Elasticsearch serializer and passes serialization straight through to it. On each
 * deserialize, it first records the stream position and lets the inner serializer build the
 * result. When the result is a Model, it rewinds to that position and reads the same JSON again as
 * a dictionary. Keys that don't match the runtime type's public properties are appended to the
 * model's user-defined fields. Property-name sets are cached per runtime type in static state
 * shared by every instance, and such streams must support setting Position.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Elasticsearch.Net;
using ZenvaLix.Extensions;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Models;

namespace ZenvaLix.Search.ElasticSearch.Serialization
{
    /// <summary>
    /// Serializer that can handle storing the arbitrary <see cref="Model.UserDefinedFields"/>
    /// </summary>
    public class SerializerWithUserDefinedFields : IElasticsearchSerializer
    {
        /// <summary>
        /// Does every actual read and write, including the second dictionary read used for
        /// enrichment.
        /// </summary>
        private readonly IElasticsearchSerializer _builtInSerializer;

        /// <summary>
        /// Sets up an instance of the customized serializer that can store data from
        /// <see cref="Model.UserDefinedFields"/>
        /// </summary>
        /// <param name="builtInSerializer">The serializer that will serialize the data to store in Elasticsearch</param>
        public SerializerWithUserDefinedFields(IElasticsearchSerializer builtInSerializer)
        {
            _builtInSerializer = builtInSerializer;
        }

        /// <inheritdoc />
        public object Deserialize(Type type, Stream stream)
        {
            // Captured before the inner read advances the stream, so enrichment can reread the
            // same document from its start.
            var pos = stream.Position;
            var result = _builtInSerializer.Deserialize(type, stream);

            EnrichModel(stream, result, pos);

            return result;
        }

        /// <inheritdoc />
        public T Deserialize<T>(Stream stream)
        {
            var pos = stream.Position;
            
            var result = _builtInSerializer.Deserialize<T>(stream);
            
            EnrichModel(stream, result, pos);

            return result;
        }

        /// <inheritdoc />
        public async Task<object> DeserializeAsync(Type type, Stream stream, CancellationToken cancellationToken = default)
        {
            var pos = stream.Position;
            
            var result = await _builtInSerializer.DeserializeAsync(type, stream, cancellationToken);
            
            await EnrichModelAsync(stream, result, pos);

            return result;
        }

        /// <inheritdoc />
        public async Task<T> DeserializeAsync<T>(Stream stream, CancellationToken cancellationToken = default)
        {
            var pos = stream.Position;
            
            var result = await _builtInSerializer.DeserializeAsync<T>(stream, cancellationToken);
            
            await EnrichModelAsync(stream, result, pos);

            return result;
        }

        /// <inheritdoc />
        public void Serialize<T>(T data, Stream stream, SerializationFormatting formatting = SerializationFormatting.None)
        {
            // Writing is delegated unchanged, and no enrichment happens on this path.
            _builtInSerializer.Serialize(data, stream, formatting);
        }

        /// <inheritdoc />
        public Task SerializeAsync<T>(T data, Stream stream, SerializationFormatting formatting = SerializationFormatting.None, CancellationToken cancellationToken = default)
        {
            return _builtInSerializer.SerializeAsync(data, stream, formatting, cancellationToken);
        }
        
        /// <summary>
        /// Always counted as a known property, even if the type has none, so an "Id" key never
        /// lands in user-defined fields.
        /// </summary>
        private static readonly HashSet<string> GenerallyExcludedNames = new HashSet<string>()
        {
            "Id"
        };

        /// <summary>
        /// Keyed by the result's runtime type rather than the requested type, so a subclass gets
        /// its own entry.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, HashSet<string>> PropertyNames = new ConcurrentDictionary<Type, HashSet<string>>();

        private void EnrichModel(Stream stream, object result, long pos)
        {
            // Results that are not a Model, including null, are returned as-is, and the stream is
            // not rewound.
            if (result is Model m)
            {
                stream.Position = pos;
                // For example, with JSON {"Id":1,"Name":"x","color":"red"} and a type with
                // property Name, the known set is {Name, Id}, so only color→red is appended.
                // Matching is case-sensitive, so a "name" key would count as user-defined.
                var raw = _builtInSerializer.Deserialize<Dictionary<string, object>>(stream);

                var propNames = EnsurePropertiesCached(result);

                m.GetUserDefinedFields()
                    .Append(raw.Where(kvp => !propNames.Contains(kvp.Key)));
            }
        }
        
        private async Task EnrichModelAsync(Stream stream, object result, long pos)
        {
            if (result is Model m)
            {
                // Same rewind-and-reread as the synchronous path, so the stream must again allow
                // setting Position.
                stream.Position = pos;
                var raw = await _builtInSerializer.DeserializeAsync<Dictionary<string, object>>(stream);

                var propNames = EnsurePropertiesCached(result);

                m.GetUserDefinedFields()
                    .Append(raw.Where(kvp => !propNames.Contains(kvp.Key)));
            }
        }

        [SuppressMessage("ReSharper", "UnusedMember.Local", Justification = "Flatten through interface hierarchy")]
        private static HashSet<string> EnsurePropertiesCached(object result)
        {
            var t = result.GetType();
            
            // The set holds public instance property names, inherited ones included, plus the
            // general exclusions. Under contention the factory may run more than once for a type,
            // but only one set is stored and returned.
            return PropertyNames.GetOrAdd(t,
                _ => new HashSet<String>(t.GetProperties(BindingFlags.Public | BindingFlags.FlattenHierarchy | BindingFlags.Instance)
                        .Select(p => p.Name))
                    .Tap(hs => hs.UnionWith(GenerallyExcludedNames))
            );
        }
    }
}
