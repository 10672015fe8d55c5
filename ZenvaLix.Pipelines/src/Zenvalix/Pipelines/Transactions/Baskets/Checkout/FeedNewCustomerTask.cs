/*
 * Posts a new-customer feed item when the order's customer has exactly one non-basket order
 * stored. Orders are matched to the customer by email address, so the count covers every stored
 * order with that email. The item is tagged with the first purchase-order role that allows this
 * order.
 */
using System.Linq;
using static ZenvaLix.Constants;
using ZenvaLix.Dashboard;
using ZenvaLix.Dashboard.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Transactions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using Role = ZenvaLix.EntitiesV2.Role;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Checkout
{
    public class FeedNewCustomerTask : IPipelineTask<PurchaseOrder>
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
            // Counts stored orders whose customer email equals this order's customer email,
            // leaving out orders still in Basket status; the order's customer must already be set.
            var numberOfOrdersThisCustomerHasPlaced = PurchaseOrderRepository.Select(x => x.Customer.EmailAddress == subject.Customer.EmailAddress).Where(x => x.OrderStatus.OrderStatusId != (int)OrderStatusCode.Basket).Count();
            if (ThisIsTheFirstOrderThisCustomerHasPlaced(numberOfOrdersThisCustomerHasPlaced))
            {
                // The name joins the customer's first and last name with a single space.
                FeedService.AddFeedItem(new NewCustomerFeedItem
                                            {
                                                CustomerName = subject.Customer.FirstName + " " + subject.Customer.LastName,
                                                // Feed item fields
                                                Type = Feed.NewCustomer,
                                                RoleId = accountancyRole.RoleId
                                            });
            }
            return PipelineExecutionResult.Success;
        }

        /// <summary>
        /// Virtual, so the rule can be overridden; for counts 0, 1 and 2 only 1 returns true, so a
        /// second placed order produces no item.
        /// </summary>
        protected virtual bool ThisIsTheFirstOrderThisCustomerHasPlaced(int numberOfOrdersThisCustomerHasPlaced)
        {
            return numberOfOrdersThisCustomerHasPlaced == 1;
        }
    }
}
