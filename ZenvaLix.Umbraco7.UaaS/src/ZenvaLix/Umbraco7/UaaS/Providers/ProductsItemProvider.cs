/*
 * Defines a Courier item provider for products that passes its deserialize, extract and pack
 * operations to services looked up by name in the object factory. Each call resolves its service
 * inside a new DisposableThreadLifestyleScope. The using block disposes that scope when the call
 * returns or throws. The provider itself holds only the descriptive settings set in the
 * constructor.
 */
using System;
using ZenvaLix.Infrastructure.Configuration;
using Umbraco.Courier.Core;
using ZenvaLix.Umbraco7.UaaS.Deserializers;
using ZenvaLix.Umbraco7.UaaS.Extractors;
using ZenvaLix.Umbraco7.UaaS.Packers;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Umbraco7.UaaS.Providers {
    public class ProductsItemProvider : ItemProvider {

        public ProductsItemProvider() {
            Name = "zenvaLix products";
            Description = "Items representing zenvaLix products.";
            Id = ItemProviderIds.ItemProviderProductId;
            ExtractionDirectory = "zenvalix_products";
            Index = 20;
            ProviderIcon = "/umbraco/images/umbraco/doc.gif";
        }

        public override Item HandleDeserialize(ItemIdentifier id, byte[] byteArray) {
            using (new DisposableThreadLifestyleScope()) {
                // The lookup keys are plain strings, so a misspelled key is not caught by the
                // compiler.
                return ObjectFactory.Instance.Resolve<ICourierItemDeserializer>("UaaS.Deserializer.Product").HandleDeserialize(id, byteArray);
            }  
        }

        public override Item HandleExtract(Item item) {
            using (new DisposableThreadLifestyleScope()) {
                return ObjectFactory.Instance.Resolve<IExtractor>("UaaS.Extractor.Product").Extract(item);
            }           
        }

        public override Item HandlePack(ItemIdentifier id) {
            using (new DisposableThreadLifestyleScope()) {
                return ObjectFactory.Instance.Resolve<IPacker>("UaaS.Packer.Product").PackAsItem(id);
            } 
        }        
    }
}
