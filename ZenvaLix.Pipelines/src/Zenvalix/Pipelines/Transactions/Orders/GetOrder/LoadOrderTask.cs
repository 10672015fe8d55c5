/*
 * Loads a purchase order by order number or order GUID into the get-order response. Outside an
 * HTTP request it returns whatever the lookup finds, with no further checks. Within a request it
 * needs a current catalog group. When the request asks for member validation, a logged-in member
 * whose id matches the order's customer is also required. A missing order throws in that case.
 */
using ZenvaLix.Runtime;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Orders;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;
using ZenvaLix.Pipelines.Resources;
using System;
using System.Configuration;
using System.Linq;
using System.Web;

namespace ZenvaLix.Pipelines.Transactions.Orders.GetOrder
{
    public class LoadOrderTask :
        IPipelineTask<IPipelineArgs<ZenvaLix.Pipelines.GetOrder.GetOrderRequest, ZenvaLix.Pipelines.GetOrder.GetOrderResponse>>
    {
        private readonly IMemberService _memberService;
        private readonly IRepository<PurchaseOrder> _orderRepository;
        private readonly ICatalogContext _catalogContext;

        public LoadOrderTask(IRepository<PurchaseOrder> orderRepository, IMemberService memberService, ICatalogContext catalogContext)
        {
            _memberService = memberService;
            _orderRepository = orderRepository;
            _catalogContext = catalogContext;
        }

        /// <summary>
        /// Executes the specified subject.
        /// </summary>
        /// <param name="subject">The subject.</param>
        public PipelineExecutionResult Execute(IPipelineArgs<ZenvaLix.Pipelines.GetOrder.GetOrderRequest, ZenvaLix.Pipelines.GetOrder.GetOrderResponse> subject)
        {
            // At least one identifier is required; an order number that is an empty string counts
            // as missing.
            if (!subject.Request.OrderId.HasValue && string.IsNullOrEmpty(subject.Request.OrderNumber))
            {
                throw new ArgumentException("Both values for GetOrderPipelineArgs.Request.OrderId and GetOrderPipelineArgs.Request.OrderNumber are null.");
            }
            // get order without validation that it belongs to member if we dont have http request
            if (HttpContext.Current == null)
            {
                // Here the response may receive null when no order matches, since only the request
                // path below throws on a missing order.
                subject.Response.PurchaseOrder = this.GetPurchaseOrder(subject.Request.OrderId, subject.Request.OrderNumber);
                return PipelineExecutionResult.Success;
            }
            if(_catalogContext.CurrentCatalogGroup == null)
            {
                throw new ConfigurationErrorsException(ErrorMessages.NoProductCatalogGroupSupportingUrl);
            }

            if (subject.Request.ValidateForCurrentMember && !_memberService.IsLoggedIn())
            {
                throw new ArgumentException(ErrorMessages.NoMemberLoggedOn);
            }
            var purchaseOrder = GetPurchaseOrder(subject.Request.OrderId, subject.Request.OrderNumber);

            if (purchaseOrder == null)
            {
                throw new ArgumentException("The purchase order could not be found.");
            }
            // Orders with no customer pass membership validation. Login was already enforced
            // above, so the current member is expected to exist when this comparison runs.
            if (subject.Request.ValidateForCurrentMember && purchaseOrder.Customer != null &&
                purchaseOrder.Customer.MemberId != _memberService.GetCurrentMember()?.MemberId)
            {
                throw new ArgumentException(ErrorMessages.PurchaseOrderDoesNotBelongToMember);
            }
            subject.Response.PurchaseOrder = purchaseOrder;

            return PipelineExecutionResult.Success;
        }

        private PurchaseOrder GetPurchaseOrder(Guid? orderId, string orderNumber)
        {
          // A single predicate matches either identifier, so a request that supplies both finds an
          // order matching either one of them.
          return _orderRepository.SingleOrDefault(x => x.OrderNumber.Equals(orderNumber) || x.OrderGuid == orderId);
        }
    }
}
