/*
 * Exposes data types as a Courier item provider and routes its three operations, deserializing,
 * extracting and packing, to components resolved by name from ObjectFactory. Each handler opens a
 * DisposableThreadLifestyleScope, resolves its component under a "DataType" key, delegates to it,
 * and returns the result once the scope has been disposed.
 */
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Umbraco7.UaaS.Deserializers;
using ZenvaLix.Umbraco7.UaaS.Extractors;
using ZenvaLix.Umbraco7.UaaS.Packers;
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Providers
{
    public class DataTypesItemProvider : ItemProvider
    {
        public DataTypesItemProvider()
        {
            Name = "zenvaLix data types";
            Description = "Items representing zenvaLix data types.";
            // Id ties this provider to the fixed data type Guid in ItemProviderIds.
            Id = ItemProviderIds.ItemProviderDataTypeId;
            ExtractionDirectory = "zenvalix_datatypes";
            Index = 20;
            ProviderIcon = "/umbraco/images/umbraco/doc.gif";
        }

        public override Item HandleDeserialize(ItemIdentifier id, byte[] byteArray)
        {
            Item hydratedItem;

            // The result is held in a local so the scope is disposed before returning. The key
            // string must match the name the deserializer is registered under, or the resolve
            // fails.
            using (var scope = new DisposableThreadLifestyleScope())
            {
                hydratedItem = ObjectFactory.Instance.Resolve<ICourierItemDeserializer>("UaaS.Deserializer.DataType").HandleDeserialize(id, byteArray);
            }

            return hydratedItem;
        }

        public override Item HandleExtract(Item item)
        {
            Item extractedItem;

            using (var scope = new DisposableThreadLifestyleScope())
            {
                extractedItem = ObjectFactory.Instance.Resolve<IExtractor>("UaaS.Extractor.DataType").Extract(item);
            }

            return extractedItem;
        }

        public override Item HandlePack(ItemIdentifier id)
        {
            Item packedItem;

            // Same scope-then-delegate pattern as the other handlers.
            using (var scope = new DisposableThreadLifestyleScope())
            {
                packedItem = ObjectFactory.Instance.Resolve<IPacker>("UaaS.Packer.DataType").PackAsItem(id);
            }

            return packedItem;
        }
    }
}
