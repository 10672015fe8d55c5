/*
 * Fetches prices for the requested products, restricted to the requested price groups, and
 * flattens each row into an item with product and variant SKUs, amount, minimum quantity, currency
 * code and tax rate.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate.Linq;
using ZenvaLix.Catalog.Models;

namespace ZenvaLix.NHibernate.Impl
{
	public class ProductPriceQuery : NHibernateQueryBase<ProductPriceQueryArgs, ProductPriceQueryResult>
	{
		public override ProductPriceQueryResult Execute(ProductPriceQueryArgs args)
		{
			var items = SessionProvider.GetSession().Query<EntitiesV2.ProductPrice>().Cacheable().Where(x => args.ProductGuids.Contains(x.Product.Guid))
				.Where(x => args.PriceGroupGuids.Contains(x.Price.PriceGroup.Guid))
				.Select(x => new ProductPriceQueryResult.Item
				{
					ProductGuid = x.Product.Guid, PriceGroupGuid = x.Price.PriceGroup.Guid,
					Amount = x.Price.Amount, MinimumQuantity = x.MinimumQuantity, CurrencyISOCode = x.Price.PriceGroup.Currency.ISOCode,
					TaxRate = x.Price.PriceGroup.VATRate, Sku = x.Product.Sku,
					VariantSku = x.Product.VariantSku
				}).ToList();

			// Properties is always an empty dictionary here; there is one item per matching
			// product price row, so a product may appear several times, such as with different
			// minimum quantities.
			return new ProductPriceQueryResult() { Properties = new Dictionary<string, object>(), Items = items};
		}
	}
}
