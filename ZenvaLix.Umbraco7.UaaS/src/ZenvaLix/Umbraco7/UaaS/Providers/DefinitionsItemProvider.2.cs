/*
 * Registers a Courier item provider for definitions that hands deserialize, extract and pack calls
 * to services resolved by name from ObjectFactory. Each resolution happens inside a
 * DisposableThreadLifestyleScope that ends when the call returns.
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
	public class DefinitionsItemProvider : ItemProvider
	{
		public DefinitionsItemProvider()
		{
			Name = "Zenvalix definitions";
			Description = "Items representing Zenvalix definitions";
			Id = ItemProviderIds.ItemProviderDefinitionId;
			ExtractionDirectory = "Zenvalix_definitions";
			// Index 21 is also used by the product definitions provider.
			Index = 21;
			ProviderIcon = "/umbraco/images/umbraco/doc.gif";
		}

		public override Item HandleDeserialize(ItemIdentifier id, byte[] byteArray)
		{
			using (new DisposableThreadLifestyleScope())
			{
				// The Definition suffix in each key picks the definition variant of the
				// deserializer, extractor or packer.
				return ObjectFactory.Instance.Resolve<ICourierItemDeserializer>("UaaS.Deserializer.Definition").HandleDeserialize(id, byteArray);
			}
		}


		public override Item HandleExtract(Item item)
		{
			using (new DisposableThreadLifestyleScope())
			{
				return ObjectFactory.Instance.Resolve<Extractors.IExtractor>("UaaS.Extractor.Definition").Extract(item);
			}
		}

		public override Item HandlePack(ItemIdentifier id)
		{
			using (new DisposableThreadLifestyleScope())
			{
				return ObjectFactory.Instance.Resolve<Packers.IPacker>("UaaS.Packer.Definition").PackAsItem(id);
			}
		}
	}
}
