/*
 * Posts an order-placed feed item for the backend with the order number, customer name, billing
 * currency ISO code, order total and a link to the order's edit page. The item is tagged with the
 * first purchase-order role that allows this order.
 */
using System.Linq;
using static ZenvaLix.Constants;
using ZenvaLix.Dashboard;
using ZenvaLix.Dashboard.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Infrastructure.Runtime;
using Role = ZenvaLix.EntitiesV2.Role;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Checkout
{
    public class FeedOrderPlacedTask : IPipelineTask<PurchaseOrder>
    {


        /// <summary>
        /// Gets or sets the feed service.
        /// </summary>
        /// <value>
        /// The feed service.
        /// </value>
        [MandatoryAttribute]
        public virtual IFeedService FeedService { get; set; }

        /// <summary>
        /// Gets or sets the role service.
        /// </summary>
        /// <value>
        /// The role service.
        /// </value>
        [MandatoryAttribute]
        public virtual IRepository<Role> RoleRepository { get; set; }

        [MandatoryAttribute]
        public virtual IPathService PathService { get; set; }

        [MandatoryAttribute]
        public virtual IResourceManager ResourceManager { get; set; }

        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            // Loads PurchaseOrder-type roles, keeps only PurchaseOrderRole instances, and takes
            // the first one whose Allows accepts the order.
            var accountancyRole = RoleRepository.Select(x => x.RoleType == (int)RoleType.PurchaseOrder).ToList().OfType<PurchaseOrderRole>().ToList().FirstOrDefault(x => x.Allows(subject));

            var path = PathService.GetPath().Substring(1);

            // Drops the first character of the service path, then appends the edit page; with
            // OrderId 42 the link ends in orders/EditOrder.aspx?id=42.
            string url = string.Format("{0}orders/EditOrder.aspx?id={1}", path, subject.OrderId);

            // The order needs Customer and BillingCurrency set at this point; a missing OrderTotal
            // is reported as 0.0.
            FeedService.AddFeedItem(new OrderPlacedFeedItem
                                        {
                                            // Order placed fields
                                            OrderNumber = subject.OrderNumber,
                                            CustomerName = subject.Customer.FirstName + " " + subject.Customer.LastName,
                                            // Feed item fields
                                            Url = url,
                                            Type = Feed.OrderPlaced,
                                            RoleId = accountancyRole.RoleId,
                                            IsoCode = subject.BillingCurrency.ISOCode,
                                            Amount = subject.OrderTotal ?? 0.0M
                                        });
            return PipelineExecutionResult.Success;
        }
    }
}
