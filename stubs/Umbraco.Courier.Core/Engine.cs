// Stand-in for Umbraco Courier's deployment engine (the host's, not rebuilt): packing writes each chosen item and,
// through their dependencies, every item it needs, as its provider packs it (after the resolvers have had their say),
// into a folder, one sub-folder per provider; extracting reads such a folder in the site the engine runs in and has
// each provider deserialize and extract its items, every item after the items it depends on.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Umbraco.Courier.Core.Enums;
using Umbraco.Courier.Core.Serialization;

namespace Umbraco.Courier.Core
{
    /// <summary>
    /// Acts on an item's data while it is packed (for instance, adds the items its data points at as dependencies).
    /// </summary>
    public abstract class ItemDataResolverProvider
    {
        public virtual bool ShouldExecute(Item item, ItemEvent itemEvent)
        {
            return false;
        }

        public virtual void Packaging(Item item)
        {
        }
    }

    public class Engine
    {
        private const string Extension = ".courier";
        private readonly List<ItemProvider> _providers;
        private readonly List<ItemDataResolverProvider> _resolvers;

        /// <summary>The providers and resolvers of the site's assemblies that use Courier.</summary>
        public Engine()
        {
            var types = SiteTypes().ToList();
            _providers = Create<ItemProvider>(types).OrderBy(x => x.Index).ToList();
            _resolvers = Create<ItemDataResolverProvider>(types).ToList();
        }

        /// <summary>Packs the items and all that they depend on into the folder; returns the identifiers packed.</summary>
        public IList<ItemIdentifier> Pack(string folder, IEnumerable<ItemIdentifier> itemIds)
        {
            var packed = new List<ItemIdentifier>();
            var queue = new Queue<ItemIdentifier>(itemIds);
            while (queue.Count > 0)
            {
                var id = queue.Dequeue();
                if (packed.Contains(id))
                {
                    continue;
                }
                packed.Add(id);

                var provider = Provider(id.ProviderId);
                var item = provider.HandlePack(id);
                if (item == null)
                {
                    Trace.WriteLine("Nothing to pack for " + id, "courier");
                    continue;
                }
                item.ItemId = id;
                foreach (var resolver in _resolvers.Where(x => x.ShouldExecute(item, ItemEvent.Packaging)))
                {
                    resolver.Packaging(item);
                }

                var directory = Directory.CreateDirectory(Path.Combine(folder, provider.ExtractionDirectory));
                File.WriteAllBytes(Path.Combine(directory.FullName, id.Id + Extension), Serializer.Serialize(item));
                foreach (var dependency in item.Dependencies)
                {
                    queue.Enqueue(dependency.ItemId);
                }
            }
            return packed;
        }

        /// <summary>Extracts every item packed in the folder, each after the items it depends on; returns them in that order.</summary>
        public IList<Item> Extract(string folder)
        {
            var items = new List<KeyValuePair<ItemProvider, Item>>();
            foreach (var provider in _providers)
            {
                var directory = Path.Combine(folder, provider.ExtractionDirectory);
                if (!Directory.Exists(directory))
                {
                    continue;
                }
                foreach (var file in Directory.GetFiles(directory, "*" + Extension).OrderBy(x => x))
                {
                    var id = new ItemIdentifier(Path.GetFileNameWithoutExtension(file), provider.Id);
                    var item = provider.HandleDeserialize(id, File.ReadAllBytes(file));
                    item.ItemId = id;
                    items.Add(new KeyValuePair<ItemProvider, Item>(provider, item));
                }
            }

            var extracted = new List<Item>();
            foreach (var pair in items)
            {
                Extract(pair, items, extracted);
            }
            return extracted;
        }

        private void Extract(KeyValuePair<ItemProvider, Item> pair, List<KeyValuePair<ItemProvider, Item>> items, List<Item> extracted)
        {
            if (extracted.Contains(pair.Value))
            {
                return;
            }
            extracted.Add(pair.Value);
            foreach (var dependency in pair.Value.Dependencies)
            {
                foreach (var needed in items.Where(x => x.Value.ItemId.Equals(dependency.ItemId)))
                {
                    Extract(needed, items, extracted);
                }
            }
            extracted.Remove(pair.Value);
            pair.Key.HandleExtract(pair.Value);
            extracted.Add(pair.Value);
        }

        private ItemProvider Provider(Guid providerId)
        {
            var provider = _providers.FirstOrDefault(x => x.Id == providerId);
            if (provider == null)
            {
                throw new InvalidOperationException("No item provider " + providerId);
            }
            return provider;
        }

        private static IEnumerable<T> Create<T>(IEnumerable<Type> types)
        {
            return types.Where(x => typeof(T).IsAssignableFrom(x) && x.IsClass && !x.IsAbstract && x.GetConstructor(Type.EmptyTypes) != null)
                .Select(x => (T)Activator.CreateInstance(x));
        }

        /// <summary>The public classes of the site's bin folder, from the assemblies that use Courier.</summary>
        private static IEnumerable<Type> SiteTypes()
        {
            return SiteAssemblies.Types(x => x.Name.StartsWith("Umbraco.Courier")).Where(x => x.IsVisible);
        }
    }
}
