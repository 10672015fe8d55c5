/*
 * Links the order's customer to a site member when the catalog group is set to create customers as
 * members, then saves the customer. It reuses the logged-in member, or a member found by email or
 * by the login name registered for that email. Only when none is found does it create a member
 * through the create-member pipeline. It needs Customer to be set already, so it belongs after the
 * customer-creation task.
 */
using System;
using System.Web.Security;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines.CreateMember;
using ZenvaLix.Security;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Checkout
{
    public class CreateMemberForCustomerTask : IPipelineTask<PurchaseOrder>
    {
        private readonly IMemberService _memberService;
        private readonly IPipeline<IPipelineArgs<CreateMemberRequest, CreateMemberResponse>> _createMemberPipeline;

        public CreateMemberForCustomerTask(
            IPipeline<IPipelineArgs<CreateMemberRequest, CreateMemberResponse>> createMemberPipeline, 
            IMemberService memberService)
        {
            _createMemberPipeline = createMemberPipeline;
            _memberService = memberService;
        }

        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            // When the flag is off, no checks run and the customer is neither changed nor saved.
            if (!purchaseOrder.ProductCatalogGroup.CreateCustomersAsMembers)
            {
                return PipelineExecutionResult.Success;
            }

            Member member = GetMemberForPurchaseOrder(purchaseOrder) 
                ?? CreateMember(purchaseOrder);

            purchaseOrder.Customer.MemberId = member.MemberId;
            purchaseOrder.Customer.Save();

            return PipelineExecutionResult.Success;
        }

        /// <summary>
        /// A new member uses the customer's email as both login name and email, with group and type
        /// ids from the catalog group; the result is the Member on the response object passed into
        /// the pipeline.
        /// </summary>
        private Member CreateMember(PurchaseOrder purchaseOrder)
        {
            var memberRequest = new CreateMemberRequest
            {
                LoginName = purchaseOrder.Customer.EmailAddress,
                Email = purchaseOrder.Customer.EmailAddress,
                MemberGroup = new MemberGroup(purchaseOrder.ProductCatalogGroup.MemberGroupId),
                MemberType = new MemberType(purchaseOrder.ProductCatalogGroup.MemberTypeId)
            };

            var memberResponse = new CreateMemberResponse();

            _createMemberPipeline.Execute(new CreateMemberPipelineArgs(memberRequest, memberResponse));

            return memberResponse.Member;
        }

        private Member GetMemberForPurchaseOrder(PurchaseOrder purchaseOrder)
        {
            // These checks run before any lookup, so creation is never reached without a member
            // group, a member type and a customer.
            Guard.Against.NullArgument(purchaseOrder.ProductCatalogGroup.MemberGroupId,
                string.Format("No member group configured for product catalog group {0}", purchaseOrder.ProductCatalogGroup.Name));

            Guard.Against.NullArgument(purchaseOrder.ProductCatalogGroup.MemberTypeId,
                string.Format("No member type configured for product catalog group {0}", purchaseOrder.ProductCatalogGroup.Name));

            Guard.Against.NullArgument(purchaseOrder.Customer,
                string.Format("No customer was created for order: {0}. Make sure a customer exists for the order before creating the customers as member.", purchaseOrder.OrderId));

            if (_memberService.IsLoggedIn())
            {
                Member currentMember = _memberService.GetCurrentMember();
                if (currentMember == null)
                {
                    // A missing current member is treated as an inconsistency in the member
                    // service rather than falling back to an email lookup.
                    throw new InvalidOperationException(
                        "Failed to get current member even though we was told a member is logged in.");
                }
                
                return currentMember;
            }

            return TryGetExistingMember(purchaseOrder.Customer.EmailAddress);
        }

        private Member TryGetExistingMember(string emailAddress)
        {
            Member member = null;
            // Membership.GetUserNameByEmail gives the login name registered for the email, or null
            // when there is none; it is consulted only when the email itself is not a member.
            var loginName = Membership.GetUserNameByEmail(emailAddress);
            if (_memberService.IsMember(emailAddress))
            {
                member = _memberService.GetMemberFromEmail(emailAddress);
            }
            else if (!string.IsNullOrEmpty(loginName))
            {
                member = _memberService.GetMemberFromLoginName(loginName);
            }
            return member;
        }
    }
}
