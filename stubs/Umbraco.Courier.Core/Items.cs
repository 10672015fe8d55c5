// Stand-in for Umbraco Courier's items (Umbraco.Courier.Core; the host's deployment engine, not rebuilt): an item
// names itself by its identifier (its id and the id of the provider that handles it) and lists the items it depends on.
using System;
using System.Collections.Generic;

namespace Umbraco.Courier.Core
{
    public class ItemIdentifier
    {
        public ItemIdentifier()
        {
        }

        public ItemIdentifier(string id, Guid providerId)
        {
            Id = id;
            ProviderId = providerId;
        }

        public string Id { get; set; }

        public Guid ProviderId { get; set; }

        public override string ToString()
        {
            return Id + "@" + ProviderId;
        }

        public override bool Equals(object obj)
        {
            var other = obj as ItemIdentifier;
            return other != null && other.Id == Id && other.ProviderId == ProviderId;
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }

    public class Dependency
    {
        public Dependency()
        {
        }

        public Dependency(string name, string itemId, Guid providerId)
        {
            Name = name;
            ItemId = new ItemIdentifier(itemId, providerId);
        }

        public string Name { get; set; }

        public ItemIdentifier ItemId { get; set; }

        /// <summary>Whether the target's copy is compared by content before the item is extracted again.</summary>
        public bool ForceHashCheck { get; set; }
    }

    public class Item
    {
        public Item()
        {
            Dependencies = new List<Dependency>();
        }

        public ItemIdentifier ItemId { get; set; }

        public string Name { get; set; }

        public List<Dependency> Dependencies { get; set; }
    }

    /// <summary>
    /// Packs, deserializes and extracts the items of one kind; the engine finds each provider in the site's assemblies
    /// and names the folder of its packed items by ExtractionDirectory.
    /// </summary>
    public abstract class ItemProvider
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public Guid Id { get; set; }

        public string ExtractionDirectory { get; set; }

        /// <summary>Providers of a lower index are extracted first.</summary>
        public int Index { get; set; }

        public string ProviderIcon { get; set; }

        public abstract Item HandlePack(ItemIdentifier id);

        public abstract Item HandleExtract(Item item);

        public abstract Item HandleDeserialize(ItemIdentifier id, byte[] byteArray);
    }
}

namespace Umbraco.Courier.Core.Enums
{
    /// <summary>The moment of a deployment at which a resolver is asked to act.</summary>
    public enum ItemEvent
    {
        Packaging,
        Extracting
    }
}

namespace Umbraco.Courier.Core.Helpers
{
}
