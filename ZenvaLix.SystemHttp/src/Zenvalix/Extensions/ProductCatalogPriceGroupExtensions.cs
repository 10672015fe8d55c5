using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Extensions
{
	public static class ProductCatalogPriceGroupExtensions
	{
		/// <summary>
		/// Makes the catalog's allowed price groups exactly the ones whose guids are given: groups
		/// not given are removed, given ones not yet allowed are added. Unknown guids are skipped.
		/// </summary>
		public static void SetAllowedPriceGroups(this ProductCatalog catalog, IList<string> priceGroupGuids)
		{
			var guids = priceGroupGuids.Select(x => x.ToGuidOrEmpty()).Where(x => x != Guid.Empty).ToList();

			foreach (var priceGroup in catalog.AllowedPriceGroups.Where(x => !guids.Contains(x.Guid)).ToList())
			{
				catalog.RemoveAllowedPriceGroup(priceGroup);
			}

			var priceGroupRepository = ObjectFactory.Instance.Resolve<IRepository<PriceGroup>>();
			foreach (var priceGroup in priceGroupRepository.Select(x => guids.Contains(x.Guid)).ToList())
			{
				if (!catalog.AllowedPriceGroups.Contains(priceGroup))
				{
					catalog.AddAllowedPriceGroup(priceGroup);
				}
			}
		}
	}
}
