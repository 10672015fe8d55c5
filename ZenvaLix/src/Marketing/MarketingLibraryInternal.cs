/*
 * Applies voucher codes to the current basket's purchase order and exposes campaign targeting,
 * mostly by passing calls through to the targeting service. AddVoucher stores accepted codes as a
 * comma-terminated list in the order's voucherCodes property and saves the order.
 * GetSingleProductCampaignItems builds a per-SKU map of campaign items ranked by priority. The
 * catalog context supplies the current catalog group that can restrict which vouchers are
 * accepted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Runtime;

namespace ZenvaLix.Marketing
{
    public class MarketingLibraryInternal
    {
        private readonly ICatalogContext _catalogContext;
        private readonly ITargetingService _targetingService;
        private readonly IOrderContext _orderContext;

        public MarketingLibraryInternal(ICatalogContext catalogContext, 
                                        ITargetingService targetingService,
                                        IOrderContext orderContext)
        {
            _catalogContext = catalogContext;
            _targetingService = targetingService;
            _orderContext = orderContext;
        }

        /// <summary>
        /// Returns true when the code is already on the order or is newly added, and false for
        /// blank, unknown, used-up, out-of-catalog, inactive or disabled codes.
        /// </summary>
        public virtual bool AddVoucher(string voucherCode)
        {
            if (string.IsNullOrWhiteSpace(voucherCode)) return false;

            var basket = _orderContext.GetBasket(false);
            var purchaseOrder = basket.PurchaseOrder;

            var vouchers = purchaseOrder["voucherCodes"];
            // The stored list ends with a comma, so "A,B," splits into A, B and an empty entry; a
            // code already present returns true without saving again.
            if (!string.IsNullOrWhiteSpace(vouchers) && vouchers.Split(',').Contains(voucherCode)) return true;
            
            // Fetch and ThenFetch load the target, campaign item and campaign in the same query
            // for the checks below; only vouchers with NumberUsed below MaxUses match.
            var result = VoucherCode.All().Fetch(x => x.VoucherTarget).ThenFetch(x => x.CampaignItem).ThenFetch(x => x.Campaign).FirstOrDefault(x => x.Code == voucherCode && x.NumberUsed < x.MaxUses);
            
            if (result == null)
                return false;

            // A campaign with no catalog groups applies in every catalog; otherwise the current
            // catalog group must be one of its groups.
            if (result.VoucherTarget.CampaignItem.Campaign.ProductCatalogGroups.Any() 
                && result.VoucherTarget.CampaignItem.Campaign.ProductCatalogGroups.All(x =>x != _catalogContext.CurrentCatalogGroup))
                return false;
            
            if (!result.VoucherTarget.CampaignItem.Campaign.IsActive())
                return false;
              
            if (!result.VoucherTarget.CampaignItem.Enabled)
                return false;

            // Appends the code with a trailing comma, so an order holding "A," becomes "A,B,".
            purchaseOrder["voucherCodes"] += string.Format("{0},", voucherCode);

            purchaseOrder.Save();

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

        public IList<IList<CampaignItem>> GetTargetedCampaignItemsForIndividualProducts(IEnumerable<Product> products)
        {
            return _targetingService.GetTargetedCampaignItemsForIndividualProducts(products);
        }

        /// <summary>
        /// Maps each SKU to the first campaign item, in priority order, that targets it through a
        /// single product apply target; the result holds one value per SKU, so an item covering two
        /// SKUs appears twice.
        /// </summary>
        public virtual ICollection<CampaignItem> GetSingleProductCampaignItems()
        {
            // Ascending sort, so lower Campaign.Priority comes first, then lower item Priority;
            // earlier items claim SKUs before later ones.
            var campaignItems = _targetingService.GetTargetedCampaignItems().OrderBy(x => x.Campaign.Priority).ThenBy(x => x.Priority);
            
            // dictionary is of sku - campaign item
            var retval = new Dictionary<string, CampaignItem>();

            foreach (var campaignItem in campaignItems)
            {
                var campaignItemShouldBeAdded = false;
                var skusToBeAdded = new List<string>();

                // Discounted prices are for single products. Therefore the campaign should only contain 1 apply.
                // It should also only have 1 award.
                if (_targetingService.GetApplyTargets(campaignItem).Count == 1)
                {
                    var singleProductApplyTarget = _targetingService.GetApplyTargets(campaignItem).First() as ProductTarget;

                    if (singleProductApplyTarget == null) continue;

                    // Entries are separated by ';' and each may carry a '|' suffix that is
                    // dropped, e.g. "A|1;B" yields A and B.
                    var skus = singleProductApplyTarget.Skus.Split(';');

                    foreach (var sku in skus)
                    {
                        var cleanedSku = sku.Split('|')[0];

                        // Skips SKUs already claimed by earlier items and repeats within this
                        // item, which keeps the Add below from throwing on a duplicate key.
                        if (!retval.ContainsKey(cleanedSku) && !skusToBeAdded.Contains(cleanedSku))
                        {
                            skusToBeAdded.Add(cleanedSku);

                            campaignItemShouldBeAdded = true;
                        }
                    }
                }

                if (_targetingService.GetAwards(campaignItem).Count == 1)
                {
                    var award = _targetingService.GetAwards(campaignItem).First() as AmountOffUnitAward;

                    // An item whose single award is of another type is dropped, even if it found
                    // new SKUs.
                    if (award == null) continue;

                    campaignItemShouldBeAdded = true;
                    
                }

                // An item flagged only by the award check still adds nothing when it collected no
                // SKUs.
                if (!campaignItemShouldBeAdded) continue;

                foreach (var skuToBeAdded in skusToBeAdded)
                {
                    retval.Add(skuToBeAdded , campaignItem);
                }
                
            }

            return retval.Values;
        }
    }
}
