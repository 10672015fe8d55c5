  /*
   * At checkout, links the order's customer to a site member when the product catalog group is set
   * to create customers as members. Execute first takes the logged-in member, then one found by
   * the customer's email. Only if neither exists does it run the create-member pipeline. It then
   * stores that member's id on the customer and saves the customer.
   */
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

    public CreateMemberForCustomerTask(IPipeline<IPipelineArgs<CreateMemberRequest, CreateMemberResponse>> createMemberPipeline, IMemberService memberService)
    {
      _createMemberPipeline = createMemberPipeline;
      _memberService = memberService;
    }
    
    public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
    {
      if (!purchaseOrder.ProductCatalogGroup.CreateCustomersAsMembers)
        return PipelineExecutionResult.Success;

      // member.MemberId is read right after, so a newly created member must come back in
      // response.Member.
      var member = GetMemberForPurchaseOrder(purchaseOrder) ?? CreateMember(purchaseOrder);

      purchaseOrder.Customer.MemberId = member.MemberId;
      purchaseOrder.Customer.Save();
      
      return PipelineExecutionResult.Success;
    }

    private Member CreateMember(PurchaseOrder purchaseOrder)
    {
      // Login name and email are both the customer's email address; group and type come from the
      // catalog group's configured ids.
      var createMemberRequest = new CreateMemberRequest
      {
        LoginName = purchaseOrder.Customer.EmailAddress,
        Email = purchaseOrder.Customer.EmailAddress,
        MemberGroup = new MemberGroup(purchaseOrder.ProductCatalogGroup.MemberGroupId),
        MemberType = new MemberType(purchaseOrder.ProductCatalogGroup.MemberTypeId),
      };
      // The response is created here and filled by the pipeline through the args.
      var response = new CreateMemberResponse();
      
      _createMemberPipeline.Execute(new CreateMemberPipelineArgs(createMemberRequest, response));

      return response.Member;
    }
    
    private Member GetMemberForPurchaseOrder(PurchaseOrder purchaseOrder)
    {
      // These checks run before any lookup, and because CreateMember is reached only after this
      // method returns, they also precede member creation.
      Guard.Against.NullArgument(purchaseOrder.ProductCatalogGroup.MemberGroupId, $"No member group configured for product catalog group {purchaseOrder.ProductCatalogGroup.Name}");
      Guard.Against.NullArgument(purchaseOrder.ProductCatalogGroup.MemberTypeId, $"No member type configured for product catalog group {purchaseOrder.ProductCatalogGroup.Name}");
      Guard.Against.NullArgument(purchaseOrder.Customer, $"No customer was created for order: {purchaseOrder.OrderId}. Make sure a customer exists for the order before creating the customers as member.");

      if (_memberService.IsLoggedIn())
      {
        var currentMember = _memberService.GetCurrentMember();
        if (currentMember == null)
          throw new System.InvalidOperationException("Failed to get current member even though we was told a member is logged in.");
        
        return currentMember;
      }

      return TryGetExistingMember(purchaseOrder.Customer.EmailAddress);
    }
    
    private Member TryGetExistingMember(string emailAddress)
    {
      Member existingMember = null;

      // ASP.NET Membership gives the user name registered for this email, which is used only when
      // IsMember does not recognise the email itself.
      var loginNameFromEmail = Membership.GetUserNameByEmail(emailAddress);
      if (_memberService.IsMember(emailAddress))
      {
        existingMember = _memberService.GetMemberFromEmail(emailAddress);
      }
      else if (!string.IsNullOrEmpty(loginNameFromEmail))
      {
        existingMember = _memberService.GetMemberFromLoginName(loginNameFromEmail);
      }

      return existingMember;
    }
  }
}
