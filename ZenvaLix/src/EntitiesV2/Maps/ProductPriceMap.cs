/*
 * Maps the link between a product and a price, with a MinimumQuantity, cached in
 * CatalogFoundation.
 */
using System;
using FluentNHibernate.Mapping;
using NHibernate;
using System.Linq.Expressions;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.EntitiesV2.Maps
{
	/// <summary>
	/// Mapping of <see cref="ProductPrice"/> class.
	/// </summary>
	public class ProductPriceMap : BaseClassMap<ProductPrice>
	{
		public ProductPriceMap()
		{
			Cache.ReadWrite();
			Cache.Region(Constants.Cache.Regions.CatalogFoundation);

			Id(x => x.ProductPriceId);
			Map(x => x.MinimumQuantity);
			Map(x => x.Guid);
			// Saving a new ProductPrice cascades to an unsaved Product and Price, and PriceMap's
			// own cascade then saves that price's group too.
			References(x => x.Product).Cascade.SaveUpdate();
			References(x => x.Price).Cascade.SaveUpdate();
		}
	}
}
