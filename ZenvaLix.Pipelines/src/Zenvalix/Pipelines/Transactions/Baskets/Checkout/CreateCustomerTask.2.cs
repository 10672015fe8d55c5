/*
 * Makes sure the order has a customer before checkout continues, and leaves a customer that is
 * already set untouched. It tries, in order, the customer linked to the logged-in member, then a
 * stored customer whose email matches the billing address. Failing both, it builds a new customer
 * from that address and runs it through the create-customer pipeline. The lookup and creation
 * steps are virtual, so a subclass can replace any of them.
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
        private readonly IRepository<EntitiesV2.Customer> _customeRepository;

        public CreateCustomerTask(IPipeline<IPipelineArgs<CreateCustomerRequest, CreateCustomerResponse>> createCustomerPipeline, 
            IMemberService memberService,  
            IRepository<EntitiesV2.Customer> customeRepository)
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
            var customer = TryGetCustomerFromLoggedInMember();
            if (customer == null)
            {
                var orderAddress = purchaseOrder.GetBillingAddress();
                // A billing address is required only when no member's customer was found, since
                // both remaining routes read it.
                if (orderAddress == null) 
                {
                    throw new InvalidOperationException(String.Format("No billing address is set for order {0}. Please add an OrderAddress and set that as the billing address of the order.", purchaseOrder.OrderGuid));
                }
                customer = TryGetCustomerFromEmail(orderAddress) ?? NewCustomerFromAddress(orderAddress); 
            }
            purchaseOrder.Customer = customer;

            return PipelineExecutionResult.Success;
        }

        protected virtual EntitiesV2.Customer NewCustomerFromAddress(OrderAddress orderAddress)
        {
            EntitiesV2.Customer customer = EntitiesV2.Customer.Create(orderAddress);

            // The response is not read; the customer object built above is what gets assigned to
            // the order.
            _createCustomerPipeline.Execute(new CreateCustomerPipelineArgs(new CreateCustomerRequest(customer), new CreateCustomerResponse()));
            return customer;
        }

        protected virtual EntitiesV2.Customer TryGetCustomerFromEmail(OrderAddress orderAddress)
        {
            // With several matches, the first one the repository yields is used.
            return
                _customeRepository.Select(x => x.EmailAddress == orderAddress.EmailAddress).FirstOrDefault();
        }

        protected virtual EntitiesV2.Customer TryGetCustomerFromLoggedInMember()
        {
            if (_memberService.IsLoggedIn())
            {
                var currentMember = _memberService.GetCurrentMember();
                // Being logged in with no current member yields null, so the email route is tried
                // instead.
                return currentMember == null ? null : _customeRepository.Select(x => x.MemberId == currentMember.MemberId).FirstOrDefault();
            }
            return null;
        }
    }
}
