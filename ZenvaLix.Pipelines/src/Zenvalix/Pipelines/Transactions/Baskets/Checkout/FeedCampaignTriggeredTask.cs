/*
 * Posts one backend feed item for each distinct campaign whose discounts appear on the order. The
 * feed role is looked up once. Each discount whose campaign name has not been seen yet is resolved
 * to its campaign and campaign item, a backend edit link is built from both ids, and the item is
 * added with the order number.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Dashboard;
using ZenvaLix.Dashboard.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Runtime;
using Role = ZenvaLix.EntitiesV2.Role;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Checkout
{
    /// <summary>
    /// Add a feed item notifying the backend about triggered campaigns
    /// </summary>
    public class FeedCampaignTriggeredTask : IPipelineTask<PurchaseOrder>
    {

        [MandatoryAttribute]
        public virtual IFeedService FeedService { get; set; }

        [MandatoryAttribute]
        public virtual IRepository<Role> RoleRepository { get; set; }

        [MandatoryAttribute]
        public virtual IPathService PathService { get; set; }

        [MandatoryAttribute]
        public virtual IRepository<Campaign> CampaignRepository { get; set; }

        [MandatoryAttribute]
        public virtual IRepository<CampaignItem> CampaignItemRepository { get; set; }

        /// <summary>
        /// Executes the specified subject.
        /// </summary>
        /// <param name="subject">The subject.</param>
        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            // Loads roles of the PurchaseOrder role type, keeps only PurchaseOrderRole instances,
            // and picks the first whose Allows accepts this order; its RoleId tags every feed item
            // added below.
            var accountancyRole = RoleRepository.Select(x => x.RoleType == (int)RoleType.PurchaseOrder).ToList().OfType<PurchaseOrderRole>().ToList().FirstOrDefault(x => x.Allows(subject));

            // used to avoid adding duplicate campaigns triggering by an order
            var campaignsTriggered = new List<string>();

            foreach (var discount in subject.Discounts)
            {
                // Deduplication is by campaign name only: discounts for A (item x), A (item y) and
                // B give two items, A with x and B, because the second A discount is skipped.
                if (!campaignsTriggered.Contains(discount.CampaignName))
                {
                    var campaign = CampaignRepository.SingleOrDefault(x => x.Name == discount.CampaignName && !x.Deleted);
                    // The campaign item must match by name, must not be deleted, and must belong
                    // to the campaign found on the previous line.
                    var ci = CampaignItemRepository.SingleOrDefault(x => x.Name == discount.CampaignItemName && !x.Deleted && x.Campaign.Guid == campaign.Guid);

                    // The first character of the path is dropped before the path is used as the
                    // link prefix.
                    var path = PathService.GetPath().Substring(1);

                    string url = string.Format("{0}marketing/editcampaignitem.aspx?id={1}&parent={2}", path, ci.CampaignItemId, campaign.CampaignId);

                    FeedService.AddFeedItem(new CampaignTriggeredFeedItem
                                                {
                                                    CampaignName = discount.CampaignName,
                                                    CampaignItemName = discount.CampaignItemName,
                                                    OrderNumber = subject.OrderNumber,
                                                    // Feed item fields
                                                    Url = url,
                                                    Type = Constants.Feed.CampaignTriggered,
                                                    RoleId = accountancyRole.RoleId   
                                                });

                    campaignsTriggered.Add(discount.CampaignName);
                }
            }
            return PipelineExecutionResult.Success;
        }
    }
}
