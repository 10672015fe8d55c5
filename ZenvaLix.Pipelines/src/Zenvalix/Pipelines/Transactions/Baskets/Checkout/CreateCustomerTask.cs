/*
 * Makes sure a purchase order has a customer before checkout continues. An order that already has
 * one is left as it is. Otherwise the customer linked to the logged-in member is used, then a
 * stored customer with the billing address email. Only when both lookups fail is a new customer
 * built from the billing address and run through the create-customer pipeline. Each lookup and the
 * creation step is virtual, so a subclass can replace it.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.CreateCustomer;
using ZenvaLix.Security;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Checkout
{
    public class CreateCustomerTask : IPipelineTask<PurchaseOrder>
    {
        private readonly IPipeline<IPipelineArgs<CreateCustomerRequest, CreateCustomerResponse>> _createCustomerPipeline;
        private readonly IMemberService _memberService;
        private readonly IRepository<Customer> _customeRepository;

        public CreateCustomerTask(IPipeline<IPipelineArgs<CreateCustomerRequest, CreateCustomerResponse>> createCustomerPipeline, IMemberService memberService, IRepository<Customer> customeRepository)
        {
            _createCustomerPipeline = createCustomerPipeline;
            _memberService = memberService;
            _customeRepository = customeRepository;
        }
        

        public virtual PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            if (purchaseOrder.Customer != null)
            {
                return PipelineExecutionResult.Success;
            }

            Customer customer = TryGetCustomerFromLoggedInMember();
            // The billing address is only required on this fallback path, so a logged-in member
            // with a stored customer never reaches the exception.
            if (customer == null)
            {
                var orderAddress = purchaseOrder.GetBillingAddress();
                if (orderAddress == null)
                {
                    throw new InvalidOperationException(string.Format("No billing address is set for order {0}. Please add an OrderAddress and set that as the billing address of the order.", purchaseOrder.OrderGuid)); 
                }

                // Because of the null-coalescing order, a new customer is created only when no
                // stored customer has the same email address.
                customer = TryGetCustomerFromEmail(orderAddress) ?? NewCustomerFromAddress(orderAddress);
            }

            purchaseOrder.Customer = customer;

            return PipelineExecutionResult.Success;
        }

        protected virtual Customer NewCustomerFromAddress(OrderAddress orderAddress)
        {
            var cus = Customer.Create(orderAddress);
            // The instance from Customer.Create goes into the pipeline, and that same instance is
            // returned and assigned to the order.
            _createCustomerPipeline.Execute(new CreateCustomerPipelineArgs(new CreateCustomerRequest(cus), new CreateCustomerResponse()));
            return cus;
        }

        protected virtual Customer TryGetCustomerFromEmail(OrderAddress orderAddress)
        {
            return _customeRepository.Select(x => x.EmailAddress == orderAddress.EmailAddress).FirstOrDefault();
        }

        protected virtual Customer TryGetCustomerFromLoggedInMember()
        {
            // Returns null when nobody is logged in, when the member service yields no member, or
            // when no customer has the member's MemberId; if several customers match, the first is
            // used.
            if (_memberService.IsLoggedIn())
            {
                var member = _memberService.GetCurrentMember();
                if (member == null)
                {
                    return null;
                }
                return _customeRepository.Select(x => x.MemberId == member.MemberId).FirstOrDefault();
            }
            return null;
        }
    }
}
