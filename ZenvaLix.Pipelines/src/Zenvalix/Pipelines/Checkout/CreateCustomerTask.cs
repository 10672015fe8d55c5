using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Security;

namespace ZenvaLix.Pipelines.Checkout
{
    /// <summary>
    /// This task will set the customer accordingly based on the following procECUTION
    /// 
    ///    1. If we are logged in the customer entity is fetched if it exists (MemberId)
    ///    2. If we were not logged in , we get the customer based on the Email being the same.
    ///    3. if not found a new customer is created.
    /// 
    /// We do not need to check out emailaddress is populated as we would not have made the payment
    /// if that was not the case. 
    /// 
    /// </summary>
    public class CreateCustomerTask : IPipelineTask<PurchaseOrder>
    {
        IMemberService MemberService { get; set; }

        public CreateCustomerTask(IMemberService memberService)
        {
            MemberService = memberService;
        }

        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            // An order that already has a customer is left untouched, so running this task again
            // never reassigns it.
            if (purchaseOrder.Customer == null)
            {
                Customer customer = TryGetCustomerFromLoggedInMember();
                // The logged-in member's customer wins over any e-mail match; the billing address
                // is only consulted when no member customer is found.
                if (customer == null)
                {
                    OrderAddress orderAddress = purchaseOrder.GetBillingAddress();
                    // A missing billing address fails the whole step, since neither the e-mail
                    // lookup nor a new customer can be built without it.
                    if (orderAddress == null)
                        throw new InvalidOperationException(string.Format("No billing address is set for order {0}. Please add an OrderAddress and set that as the billing address of the order.", purchaseOrder.OrderGuid));
                    customer = TryGetCustomerFromEmail(orderAddress) ?? NewCustomerFromAddress(orderAddress);
                }
                purchaseOrder.Customer = customer;
            }
            return PipelineExecutionResult.Success;
        }

        private Customer NewCustomerFromAddress(OrderAddress orderAddress)
        {
            return Customer.Create(orderAddress);
        }


        private Customer TryGetCustomerFromEmail(OrderAddress orderAddress)
        {
            // Returns the first customer with the same e-mail, so with duplicates the choice
            // depends on lookup order.
            return Customer.FirstOrDefault(x => x.EmailAddress == orderAddress.EmailAddress);
        }

        private Customer TryGetCustomerFromLoggedInMember()
        {
            // Anonymous checkout returns null here, which makes the caller fall through to the
            // e-mail lookup.
            if (!MemberService.IsLoggedIn())
                return null;

            Member member = MemberService.GetCurrentMember();
            // A logged-in session without a member record is treated like an anonymous one.
            if(member == null)
                return null;

            return Customer.FirstOrDefault(x => x.MemberId == member.MemberId);
        }
    }
}
