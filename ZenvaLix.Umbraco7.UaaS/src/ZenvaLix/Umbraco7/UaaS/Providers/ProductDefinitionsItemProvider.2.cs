/*
 * Registers a Courier item provider for product definitions. Its deserialize, extract and pack
 * calls each resolve a service registered under a ProductDefinition key from ObjectFactory and
 * delegate to it, inside a DisposableThreadLifestyleScope disposed at the end of the call.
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
	public class ProductDefinitionsItemProvider : ItemProvider
	{
		public ProductDefinitionsItemProvider()
		{
			Name = "Zenvalix product definitions";
			Description = "Items representing Zenvalix product definitions";
			Id = ItemProviderIds.ItemProviderProductDefinitionId;
			ExtractionDirectory = "Zenvalix_productdefinitions";
			// Index 21 matches the definitions provider.
			Index = 21;
			ProviderIcon = "/umbraco/images/umbraco/doc.gif";
		}

		public override Item HandleDeserialize(ItemIdentifier id, byte[] byteArray)
		{
			using (new DisposableThreadLifestyleScope())
			{
				// The resolved deserializer returns the item and rethrows any exception it met.
				return ObjectFactory.Instance.Resolve<ICourierItemDeserializer>("UaaS.Deserializer.ProductDefinition").HandleDeserialize(id, byteArray);
			}
		}

		public override Item HandleExtract(Item item)
		{
			using (new DisposableThreadLifestyleScope())
			{
				return ObjectFactory.Instance.Resolve<Extractors.IExtractor>("UaaS.Extractor.ProductDefinition").Extract(item);
			}
		}

		public override Item HandlePack(ItemIdentifier id)
		{
			using (new DisposableThreadLifestyleScope())
			{
				// The packer returns null when the GUID is malformed or unknown, so that null
				// passes straight back to Courier.
				return ObjectFactory.Instance.Resolve<Packers.IPacker>("UaaS.Packer.ProductDefinition").PackAsItem(id);
			}
		}
	}
}
