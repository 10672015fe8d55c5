/*
 * Within the purchase-order pipeline, links the order's customer to an Umbraco member: it looks
 * one up by email address, or creates one if none exists, when the order's catalog group enables
 * this. It then stores that member's id on the customer and saves the customer.
 */
using ZenvaLix.Entities;
using umbraco.cms.businesslogic.member;

namespace ZenvaLix.Pipelines.Checkout {
    public class CreateUmbracoMemberTask : IPipelineTask<PurchaseOrder> {
        public PipelineExecutionResult Execute(PurchaseOrder subject) {
            ProductCatalogGroup catalogGroup = subject.ProductCatalogGroup;

            // When the group doesn't turn this on, the customer is left unchanged and the task
            // still succeeds.
            if (!catalogGroup.CreateCustomersAsUmbracoMembers)
                return PipelineExecutionResult.Success;

            Customer customer = subject.Customer;

            umbraco.cms.businesslogic.member.Member umbracoMember = null;
            // A member that already has this email is reused rather than created again.
            if (umbraco.cms.businesslogic.member.Member.IsMember(customer.EmailAddress))
            {
                umbracoMember = umbraco.cms.businesslogic.member.Member.GetMemberFromEmail(customer.EmailAddress);
            }
            else
            {
                // Both the member type id and the member group id must have values here, since
                // Nullable .Value throws otherwise.
                MemberType memberType = new MemberType(catalogGroup.UmbracoMemberTypeId.Value);
                // The email address serves as both login and name.
                umbracoMember = umbraco.cms.businesslogic.member.Member.MakeNew(customer.EmailAddress, customer.EmailAddress,
                                                                                              memberType, new umbraco.BusinessLogic.User(1));

                umbracoMember.Email = customer.EmailAddress;
                umbracoMember.LoginName = customer.EmailAddress;
                umbracoMember.AddGroup(catalogGroup.UmbracoMemberGroupId.Value);
                umbracoMember.Save();
            }

            // This runs for found and new members alike.
            customer.UmbracoMemberId = umbracoMember.Id;
            customer.Save();

            return PipelineExecutionResult.Success;
        }
    }
}
