/*
 * Maps ProductCatalogAccess for NHibernate with a read-write cache in the CatalogFoundation region
 * and a composite key of catalog and member group.
 */
using FluentNHibernate.Mapping;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.EntitiesV2.Maps
{
	public class ProductCatalogAccessMap : BaseClassMap<ZenvaLix.EntitiesV2.ProductCatalogAccess>
	{
		public ProductCatalogAccessMap()
		{
			base.Cache.ReadWrite();
			base.Cache.Region("CatalogFoundation");
			CompositeIdentityPart<ZenvaLix.EntitiesV2.ProductCatalogAccess> compositeIdentityPart = base.CompositeId();
			compositeIdentityPart.KeyReference((ZenvaLix.EntitiesV2.ProductCatalogAccess x) => x.ProductCatalog, "ProductCatalogId");
			compositeIdentityPart.KeyProperty((ZenvaLix.EntitiesV2.ProductCatalogAccess x) => x.MemberGroupId);
			// Read-only, so this column is not inserted or updated a second time beside the
			// ProductCatalog key reference.
			base.Map((ZenvaLix.EntitiesV2.ProductCatalogAccess x) => x.ProductCatalogId, null).ReadOnly();
		}
	}
}
