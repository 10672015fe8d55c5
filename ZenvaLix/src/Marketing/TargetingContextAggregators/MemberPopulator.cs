using ZenvaLix.Runtime;
using ZenvaLix.Xslt;

namespace ZenvaLix.Marketing.TargetingContextAggregators{
  public class MemberPopulator : ITargetingContextPopulator {
    public IOrderContext OrderContext { get; set; }
    public IClientContext ClientContext { get; set; }

    public MemberPopulator(IOrderContext orderContext, IClientContext clientContext) {
      OrderContext = orderContext;
      ClientContext = clientContext;
    }

    /// <summary>
    /// The member id comes from the client context first. Only when that is null does it fall back
    /// to the customer's MemberId.
    /// </summary>
    public TargetingContext Populate(TargetingContext targetingContext) {
      targetingContext.IsLoggedIn = ClientContext.IsLoggedIn;

      /* First we check for this current members memberId */
      targetingContext.MemberId = ClientContext.CurrentMemberId;

      /* CurrentMemberId is null, then we try and retrieve a customer, assuming they are logged in, just not in umbraco */
      if (targetingContext.MemberId == null) {
        // Covers customers who are known to the shop but have no current member id in the client
        // context.
        var customer = ClientContext.TryGetCustomer();

        if (customer != null) {
          if (customer.MemberId != null) {
            targetingContext.MemberId = customer.MemberId;
          }
        }
      }

      return targetingContext;
    }
  }
}
