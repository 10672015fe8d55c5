/*
 * Registers a Courier item provider for products. Deserialize, extract and pack each resolve a
 * service registered under a Product key from ObjectFactory and forward the call to it. Each
 * forwarded call runs inside a DisposableThreadLifestyleScope that is disposed once the result is
 * returned.
 */
using System;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Pipelines;
using ZenvaLix.Umbraco7.UaaS.Deserializers;
using Umbraco.Courier.Core;
using Umbraco.Courier.ItemProviders;
using Umbraco.Courier.RepositoryProviders;

namespace ZenvaLix.Umbraco7.UaaS.Providers
{
    public class ProductsItemProvider : ItemProvider
    {
        public ProductsItemProvider()
        {
            Name = "Zenvalix products";
            Description = "Items representing Zenvalix products.";
            Id = ItemProviderIds.ItemProviderProductId;
            ExtractionDirectory = "Zenvalix_products";
            // Index 20 is shared with the data types provider.
            Index = 20;
            ProviderIcon = "/umbraco/images/umbraco/doc.gif";
        }

        public override Item HandleDeserialize(ItemIdentifier id, byte[] byteArray)
        {
            using (new DisposableThreadLifestyleScope())
            {
                return ObjectFactory.Instance.Resolve<ICourierItemDeserializer>("UaaS.Deserializer.Product").HandleDeserialize(id, byteArray);
            }
        }

        public override Item HandleExtract(Item item)
        {
            using (new DisposableThreadLifestyleScope())
            {
                // The extractor's returned item is passed back to Courier unchanged.
                return ObjectFactory.Instance.Resolve<Extractors.IExtractor>("UaaS.Extractor.Product").Extract(item);
            }
        }

        public override Item HandlePack(ItemIdentifier id)
        {
            using (new DisposableThreadLifestyleScope())
            {
                // Whatever the packer returns, including null, goes straight back to Courier.
                return ObjectFactory.Instance.Resolve<Packers.IPacker>("UaaS.Packer.Product").PackAsItem(id);
            }
        }
    }
}
