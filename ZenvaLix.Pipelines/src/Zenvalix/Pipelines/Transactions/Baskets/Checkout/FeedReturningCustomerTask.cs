/*
 * Posts a returning-customer feed item when more than one stored order shares the email address of
 * this order's customer. The item records that count and the billing address name, and is tagged
 * with the first purchase-order role that allows this order.
 */
using System.Linq;
using static ZenvaLix.Constants;
using ZenvaLix.Dashboard;
using ZenvaLix.Dashboard.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using Role = ZenvaLix.EntitiesV2.Role;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Checkout
{
    public class FeedReturningCustomerTask : IPipelineTask<PurchaseOrder>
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

        /// <summary>
        /// Gets or sets the purchase order repository.
        /// </summary>
        /// <value>
        /// The purchase order repository.
        /// </value>
        [MandatoryAttribute]
        public virtual IRepository<PurchaseOrder> PurchaseOrderRepository { get; set; }

        [MandatoryAttribute]
        public virtual IResourceManager ResourceManager { get; set; }

        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            var accountancyRole = RoleRepository.Select(x => x.RoleType == (int)RoleType.PurchaseOrder).ToList().OfType<PurchaseOrderRole>().ToList().FirstOrDefault(x => x.Allows(subject));
            // Unlike the new-customer count, this one has no status filter, so orders still in
            // Basket status also count; two stored orders with the email give 2, which triggers
            // the item.
            var orderCount = PurchaseOrderRepository.Select(x => x.Customer.EmailAddress == subject.Customer.EmailAddress).Count();
            if (orderCount > 1)
            {
                // OrderAmount holds the order count, not a money value; the name comes from
                // BillingAddress, so the billing address must be set as well as the customer.
                FeedService.AddFeedItem(new ReturningCustomerFeedItem
                                            {
                                                OrderAmount = orderCount,
                                                CustomerName = subject.BillingAddress.FirstName + " " + subject.BillingAddress.LastName,
                                                // Feed item fields
                                                Type = Feed.ReturningCustomer,
                                                RoleId = accountancyRole.RoleId
                                            });
            }
            return PipelineExecutionResult.Success;
        }
    }
}
