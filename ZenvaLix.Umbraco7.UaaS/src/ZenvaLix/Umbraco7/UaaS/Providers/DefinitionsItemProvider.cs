/*
 * Exposes definitions as a Courier item provider and routes deserializing, extracting and packing
 * to components resolved by name from ObjectFactory. Each handler opens a
 * DisposableThreadLifestyleScope, resolves its component under a "Definition" key, delegates the
 * call, and returns the result once the scope has been disposed.
 */
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Umbraco7.UaaS.Deserializers;
using ZenvaLix.Umbraco7.UaaS.Extractors;
using ZenvaLix.Umbraco7.UaaS.Packers;
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Providers
{
    public class DefinitionsItemProvider : ItemProvider
    {
        public DefinitionsItemProvider()
        {
            Name = "zenvaLix definitions";
            Description = "Items representing zenvaLix definitions";
            // Id ties this provider to the fixed definition Guid in ItemProviderIds.
            Id = ItemProviderIds.ItemProviderDefinitionId;
            ExtractionDirectory = "zenvalix_definitions";
            Index = 21;
            ProviderIcon = "/umbraco/images/umbraco/doc.gif";
        }

        public override Item HandleDeserialize(ItemIdentifier id, byte[] byteArray)
        {
            Item hydratedItem;

            // The result is kept in a local so the scope is disposed before returning. The key
            // string must match the name the deserializer is registered under.
            using (var scope = new DisposableThreadLifestyleScope())
            {
                hydratedItem = ObjectFactory.Instance.Resolve<ICourierItemDeserializer>("UaaS.Deserializer.Definition").HandleDeserialize(id, byteArray);
            }

            return hydratedItem;
        }

        public override Item HandleExtract(Item item)
        {
            Item extractedItem;

            using (var scope = new DisposableThreadLifestyleScope())
            {
                extractedItem = ObjectFactory.Instance.Resolve<IExtractor>("UaaS.Extractor.Definition").Extract(item);
            }

            return extractedItem;
        }

        public override Item HandlePack(ItemIdentifier id)
        {
            Item packedItem;

            // Same scope-then-delegate pattern as the other handlers.
            using (var scope = new DisposableThreadLifestyleScope())
            {
                packedItem = ObjectFactory.Instance.Resolve<IPacker>("UaaS.Packer.Definition").PackAsItem(id);
            }

            return packedItem;
        }
    }
}
