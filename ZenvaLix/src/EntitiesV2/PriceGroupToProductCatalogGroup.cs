namespace ZenvaLix.EntitiesV2
{
	/// <summary>
	/// This class is purely a utility class for setting security on pricegroups. 
    /// This is needed as no ProductGroup relationship exists for pricegroups
    /// </summary>
	public class PriceGroupToProductCatalogGroup
	{
		/// <summary>
		/// Both sides are compared by reference in PriceGroupRole.Allows.
		/// </summary>
		public PriceGroup PriceGroup { get; set; }
		public ProductCatalogGroup ProductCatalogGroup { get; set; }

		/// <summary>
		/// Wrap a price group with a catalog group before asking a PriceGroupRole whether it allows
		/// access.
		/// </summary>
		public PriceGroupToProductCatalogGroup(PriceGroup priceGroup, ProductCatalogGroup productCatalogGroup)
		{
			PriceGroup = priceGroup;
			ProductCatalogGroup = productCatalogGroup;
		}
	}
}
