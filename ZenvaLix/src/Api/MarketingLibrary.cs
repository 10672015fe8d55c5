using System.Collections.Generic;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Marketing;

namespace ZenvaLix.Api
{
    /// <summary>
    /// Static entry point to marketing features. Each call resolves MarketingLibraryInternal from
    /// the container again.
    /// </summary>
    public static class MarketingLibrary
    {
        static MarketingLibraryInternal MarketingLibraryInternal { get { return ObjectFactory.Instance.Resolve<MarketingLibraryInternal>(); } }
        
        /// <summary>
        /// This method is used to add a voucher to the current purchase order. It actually also
        /// triggers price calculation.
        /// </summary>
        /// <param name="voucherCode"> </param>
        /// <returns></returns>
        public static bool AddVoucher(string voucherCode)
        {
            // The summary notes that this also triggers price calculation on the current order.
            return MarketingLibraryInternal.AddVoucher(voucherCode);
        }

        /// <summary>
        /// Returns a list of targeted campaign items that might contain all sorts of
        /// information.
        /// </summary>
        /// <returns></returns>
        public static IList<CampaignItem> GetTargetedCampaignItems()
        {
            return MarketingLibraryInternal.GetTargetedCampaignItems();
        }

        /// <summary>
        /// Return list of targeted campaign items scoped to product.
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public static IList<CampaignItem> GetTargetedCampaignItems(Product product)
        {
            return MarketingLibraryInternal.GetTargetedCampaignItems(product);
        }

        /// <summary>
        /// Gets the targeted campaign items for a list of products individually caluclated
        /// Ex. 
        /// Shoe (with price $100) has no campaigns
        /// T-Shirt (with price $20) has 2 campaigns ("-10%" and "Buy X get Y")
        /// Result will contain two lists, one with no campaignlist and one with 2 campaigns.
        /// </summary>
        /// <param name="products">Products to be checked</param>
        /// <returns>List of lists of targeted campaign items</returns>
        public static IList<IList<CampaignItem>> GetTargetedCampaignItemsForIndividualProducts(IEnumerable<Product> products)
        {
            // Per the summary, there is one inner list per product, in input order, and a product
            // with no campaigns still gets an empty list.
            return MarketingLibraryInternal.GetTargetedCampaignItemsForIndividualProducts(products);
        }
    }
}
