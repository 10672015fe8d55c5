using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Xml.XPath;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Marketing;
using ZenvaLix.Marketing.Awards;
using ZenvaLix.Marketing.Targets;
using ZenvaLix.Transactions;
using ZenvaLix.Xslt.Extensions;
using ZenvaLix.Xslt.Rendering;
using ZenvaLix.Xslt.Resources;

namespace ZenvaLix.Xslt
{
	/// <summary>
	/// The marketing library is a library for XSLT created with the purpose of
	/// allowing you to query the marketing engine in ZenvaLix.
	/// </summary>
	public class MarketingLibrary : XsltLibrary
	{
		/// <summary>
		/// Get a list of campaign items, which are targeted for the current visitor. This list
		/// will contain all campaign items even the ones with product awards.
		///
		/// The campaign items will be a part of an XPathDocument that has 
		/// the following form:
		/// <code>
		///<campaignItems>
		///	<campaignItem campaignItemId="2">
		///		<product productId="744" sku="104-3042" variantSku=""  name="Developer Keyboard" department="" productGuid="320f9252-6a15-49ec-8529-8760beb72b3d">
		///	</campaignItem>
		/// </campaignItems>
		/// </code>
		/// XPath notation on campaignItems will yield an XPathNavigator with all campaignItem
		/// elements as child nodes.
		///
		/// XPath notation on a campaignItem with a campaignItemId of 2 will yield the following
		/// elements in XML:
		///
		/// <code>
		/// <campaignItem campaignItemId="2">
		///		<product productId="744" sku="104-3042" variantSku=""  name="Developer Keyboard" department="" productGuid="320f9252-6a15-49ec-8529-8760beb72b3d">
		///</code>
		/// </summary>
		public static XPathNodeIterator GetTargetedCampaignItems()
		{
			var targetingService = ObjectFactory.Instance.Resolve<ITargetingService>();
			var xmlRenderer = ObjectFactory.Instance.Resolve<IXmlRenderer<CampaignItem>>();
			var document = xmlRenderer.RenderDocument(targetingService.GetTargetedCampaignItems(), "campaignItems");
			int productAwardsRenderedCounter = 0;

			var productAwardsNode = document.CreateElement("campaignItem");
			var singleProductAwardRenderer = new SingleProductAwardRenderer();

			// All single-product items are gathered under one extra campaignItem element, numbered
			// from zero by the counter.
			foreach (var campaignItem in GetSingleProductCampaignItems())
			{
				productAwardsNode.AppendChild(singleProductAwardRenderer.Render(document, campaignItem, productAwardsRenderedCounter++));
			}
			
			// The extra element is appended even when no items were found, so templates may see an
			// empty campaignItem.
			document.DocumentElement.AppendChild(productAwardsNode);

			return document.GetXPathNodeIterator();
		}

		private static ICollection<CampaignItem> GetSingleProductCampaignItems()
		{
			// The cast assumes the resolved targeting service is a MarketingService, since apply
			// targets and awards are only read through it.
			var marketingService = ObjectFactory.Instance.Resolve<ITargetingService>() as MarketingService;
			
			// Ordering by campaign priority, then item priority, puts the most important item for
			// each sku first, so later ones for that sku are skipped.
			var campaignItemsWithProductTargets = from x in marketingService.GetTargetedCampaignItems()
												  orderby x.Campaign.Priority, x.Priority // smaller numbers are more important
												  select x;
			// A dictionary of product skus and campaign items. If a campaign item exist with another campaign
			// that implies the same result than we skip that campaign unless this campaign has higher priority.
			var skuCampaignItem = new Dictionary<string, CampaignItem>();
			
			foreach (var campaignItem in campaignItemsWithProductTargets)
			{
				bool found = false;
				string sku = "";

				// Items without exactly one apply target keep an empty sku, so at most one such
				// item fits the dictionary before Add throws on the duplicate key.
				if (marketingService.GetApplyTargets(campaignItem).Count == 1)
				{
					// this is a targeted campaign item.
					var target = marketingService.GetApplyTargets(campaignItem).First() as ProductTarget;

					// although each campaign item is created with campaign priority in mind, a product 
					// could exist in more than one campaign item. For this campaign item, lets investigate
					// if we have already added a campaign item for the product.
					if(target == null || skuCampaignItem.ContainsKey(target.Sku))
						continue; // skip this application - this product already has a campaign item which has higher priority.

					sku = target.Sku;

					found = true;
				}

				if(marketingService.GetAwards(campaignItem).Count == 1)
				{
					var award = marketingService.GetAwards(campaignItem).First() as AmountOffUnitAward;

					// An item with one award counts only if that award is an amount off per unit;
					// any other single award drops the item.
					if(award == null)
						continue;

					found = true;
				}
				// The item is kept when it has one product target or one amount-off award; having
				// both is not required.
				if(found)
					skuCampaignItem.Add(sku, campaignItem);
			}

			var singleProductCampaignItems = skuCampaignItem.Values;

			return singleProductCampaignItems;
		}

		/// <summary>
		/// Add a voucher to the current basket. by specifying a voucher code you supply ZenvaLix with
		/// information about which campaigns needs to be executed.
		///
		/// To make ZenvaLix apply the campaigns on the basket
		/// don't forget to use the TransactionsLibrary.SavePurchaseOrder() on the basket before
		/// rendering it.
		/// </summary>
		public static XPathNodeIterator AddVoucher(string voucherCode)
		{
			// An empty code still reports success but leaves the order untouched.
			if (string.IsNullOrEmpty(voucherCode)) return CreateMessageXml(Messages.VoucherAdded);
			
			int purchaseOrderId = ClientContext.GetBasket(false).PurchaseOrder.OrderId;

			PurchaseOrder purchaseOrder = PurchaseOrder.SingleOrDefault(x => x.OrderId == purchaseOrderId);
			// Codes are held as one comma-separated order property, created on first use.
			OrderProperty voucherCodes = purchaseOrder.OrderProperties.Where(x => x.Key == "voucherCodes").FirstOrDefault() ??
										 purchaseOrder.NewOrderProperty("voucherCodes");

			// Each code ends with a comma, so "A" then "B" gives "A,B," and adding a code twice
			// stores it twice.
			voucherCodes.Value += string.Format("{0},", voucherCode);

			purchaseOrder.Save();

			return CreateMessageXml(Messages.VoucherAdded);
		}
	}
}
