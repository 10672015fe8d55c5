/*
 * Registers a Courier item provider for data types whose deserialize, extract and pack calls each
 * resolve a named service from ObjectFactory and hand the work to it. Each call runs inside a
 * DisposableThreadLifestyleScope that is disposed when the call returns.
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
	public class DataTypesItemProvider : ItemProvider
	{
		public DataTypesItemProvider()
		{
			Name = "Zenvalix data types";
			Description = "Items representing Zenvalix data types.";
			// The Id comes from ItemProviderIds and ties this provider to its fixed GUID.
			Id = ItemProviderIds.ItemProviderDataTypeId;
			ExtractionDirectory = "Zenvalix_datatypes";
			// Index 20 is the same value the products provider uses.
			Index = 20;
			ProviderIcon = "/umbraco/images/umbraco/doc.gif";
		}

		public override Item HandleDeserialize(ItemIdentifier id, byte[] byteArray)
		{
			using (new DisposableThreadLifestyleScope())
			{
				// The key suffix selects the data type implementation among the registered
				// ICourierItemDeserializer services.
				return ObjectFactory.Instance.Resolve<ICourierItemDeserializer>("UaaS.Deserializer.DataType").HandleDeserialize(id, byteArray);
			}
		}

		public override Item HandleExtract(Item item)
		{
			using (new DisposableThreadLifestyleScope())
			{
				return ObjectFactory.Instance.Resolve<Extractors.IExtractor>("UaaS.Extractor.DataType").Extract(item);
			}
		}

		public override Item HandlePack(ItemIdentifier id)
		{
			using (new DisposableThreadLifestyleScope())
			{
				return ObjectFactory.Instance.Resolve<Packers.IPacker>("UaaS.Packer.DataType").PackAsItem(id);
			}
		}
	}
}
