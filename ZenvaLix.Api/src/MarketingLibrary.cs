/*
 * Applies voucher codes to the current basket and selects campaign items from the targeting
 * service. AddVoucher checks a code against the codes already on the basket, the catalog groups of
 * its campaign, the campaign's active period and whether the item is enabled. It then appends the
 * code to the basket's voucherCodes property. The targeting queries pass straight through to the
 * service, while GetSingleProductCampaignItems orders items by priority so that earlier items
 * claim SKUs first.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Marketing;
using ZenvaLix.Marketing.Awards;
using ZenvaLix.Marketing.Targets;
using ZenvaLix.Runtime;

namespace ZenvaLix.Api
{
	using ZenvaLix.Search.Extensions;

	public class MarketingLibrary : IMarketingLibrary
	{
		private readonly ICatalogContext _catalogContext;
		private readonly ITargetingService _targetingService;
		private readonly IOrderContext _orderContext;


		public MarketingLibrary(ICatalogContext catalogContext, ITargetingService targetingService, IOrderContext orderContext)
		{
			_catalogContext = catalogContext;
			_targetingService = targetingService;
			_orderContext = orderContext;
		}

		public virtual bool AddVoucher(string voucherCode)
		{
     		if (string.IsNullOrWhiteSpace(voucherCode))
			{
				return false;
			}       
            
           	PurchaseOrder basket = _orderContext.GetBasket(false).PurchaseOrder;
			string vouchers = basket["voucherCodes"];

			// Codes are stored with a trailing comma, e.g. "A,B,", so Split yields "A", "B" and an
			// empty entry; a code already present returns true without revalidating or saving.
			if (!string.IsNullOrWhiteSpace(vouchers) && vouchers.Split(',').Contains(voucherCode))
				return true;

			// Eager-loads the target, campaign item and campaign for the checks below, and matches
			// only codes with uses left (NumberUsed below MaxUses).
			VoucherCode voucher = VoucherCode.All().Fetch(x => x.VoucherTarget).ThenFetch(x => x.CampaignItem).ThenFetch(x => x.Campaign).FirstOrDefault(x => x.Code == voucherCode && x.NumberUsed < x.MaxUses);

			// validate the voucher code
			if (voucher == null)
				return false;

			// validate the catalog group
			if (voucher.VoucherTarget.CampaignItem.Campaign.ProductCatalogGroups.Any() && voucher.VoucherTarget.CampaignItem.Campaign.ProductCatalogGroups.All(x => x.Guid != _catalogContext.CurrentCatalogGroup.Guid))
				return false;

			// validate the time
			if (!voucher.VoucherTarget.CampaignItem.Campaign.IsActive())
				return false;

			// validate the campaign item and campaign enabled
			if (!voucher.VoucherTarget.CampaignItem.Enabled)
				return false;

			// add the voucher code to the purchase order
			basket["voucherCodes"] += string.Format("{0},", voucherCode);

			basket.Save();

			return true;
		}


		public virtual IList<CampaignItem> GetTargetedCampaignItems()
		{
			return _targetingService.GetTargetedCampaignItems();
		}

		public IList<CampaignItem> GetTargetedCampaignItems(Product product)
		{
			return _targetingService.GetTargetedCampaignItems(product);
		}

		public IList<IList<CampaignItem>> GetTargetedCampaignItemsForIndividualProducts(
			IEnumerable<Product> products)
		{
			return _targetingService.GetTargetedCampaignItemsForIndividualProducts(products);
		}

		public virtual ICollection<CampaignItem> GetSingleProductCampaignItems()
		{
			// Sorted by campaign priority, then item priority, so the first item processed for a
			// SKU is the one that keeps it.
			IOrderedEnumerable<CampaignItem> campaignItems =
				_targetingService.GetTargetedCampaignItems().OrderBy(x => x.Campaign.Priority).ThenBy(x => x.Priority);

			// Maps each SKU key (the part before '|') to the campaign item that claimed it; an
			// item with several SKUs appears once per SKU in the returned Values.
			var dictionary = new Dictionary<string, CampaignItem>();
			foreach (CampaignItem campaignItem in campaignItems)
			{
				bool isValid = false;
				var list = new List<string>();

				// An item with exactly one apply target that is not a ProductTarget is skipped;
				// for a ProductTarget with Skus "A|1;B", keys A and B are collected unless already
				// claimed.
				if (_targetingService.GetApplyTargets(campaignItem).Count == 1)
				{
					var productTarget = _targetingService.GetApplyTargets(campaignItem).First() as ProductTarget;

					if (productTarget == null)
						continue;

					foreach (string sku in productTarget.Skus.Split(';'))
					{
						string key = sku.Split('|')[0];

						// The list check stops a SKU repeated within one item from making
						// Dictionary.Add throw.
						if (!dictionary.ContainsKey(key) && !list.Contains(key))
						{
							list.Add(key);
							isValid = true;
						}
					}
				}

				// With exactly one award, anything but an AmountOffUnitAward skips the item; an
				// item whose SKUs are all taken adds nothing, since its list is empty.
				if (_targetingService.GetAwards(campaignItem).Count == 1)
				{
					var amountOffUnit = _targetingService.GetAwards(campaignItem).First() as AmountOffUnitAward;

					if (amountOffUnit == null)
						continue;

					isValid = true;
				}

				if (isValid)
				{
					foreach (string sku in list)
					{
						dictionary.Add(sku, campaignItem);
					}
				}
			}

			return dictionary.Values;
		}
	}
}
