/*
 * Adds the cart's user to a marketing automation plan state when a cart is created or resumed.
 * Process takes the shop name from the request, gets that shop's plan and state IDs from the
 * injected provider, and hands them with the user ID to a helper that calls
 * CommerceAutomationHelper.AddContactToState by reflection.
 */
namespace ZenvaLix.Sitecore.CommerceConnect.Pipelines.Carts.CreateOrResumeCart
{
  using global::Sitecore.Analytics.Automation.Data;
  using global::Sitecore.Commerce.Automation;
  using global::Sitecore.Commerce.Automation.MarketingAutomation;
  using global::Sitecore.Commerce.Multishop;
  using global::Sitecore.Commerce.Pipelines;
  using global::Sitecore.Data;
  using global::Sitecore.Diagnostics;
  using System.Linq;
  using System.Reflection;
  using global::Sitecore.Commerce.Services.Carts;

  /// <summary>
  /// Used to ensure that the contact is present in the Ea Plan
  /// If not add it
  /// </summary>
  public class EnsureContactPresentInEaPlan : PipelineProcessor<ServicePipelineArgs>
  {
    private readonly IEaPlanProvider _eaPlanProvider;

    public EnsureContactPresentInEaPlan(IEaPlanProvider eaPlanProvider)
    {
      _eaPlanProvider = eaPlanProvider;
    }

    public override void Process(ServicePipelineArgs args)
    {
      var request = ((CreateOrResumeCartRequest)args.Request);

      // Throws when the shop name is null or empty, before the provider is queried.
      Assert.IsNotNullOrEmpty(request.ShopName, "Shop name is not specified.");

      // Item1 of the returned pair is the plan ID and Item2 the state ID.
      var eaPlanId = _eaPlanProvider.GetEaPlanId(request.ShopName);
      AutomationStateContext stateContext = null;
      ID planId = eaPlanId.Item1;
      if (stateContext == null)
      {
        ID stateId = eaPlanId.Item2;
        this.InvokeAddContactToState(request, planId, stateId);
      }
    }

    private void InvokeAddContactToState(CreateOrResumeCartRequest resumeCartRequest, ID planId, ID stateId)
    {
      var helperType = typeof(CommerceAutomationHelper);
      var methods = helperType.GetMethods().ToList();
      // Takes the first public method of that name; if none exists, nothing is added and no error
      // is raised.
      var instance = methods.FirstOrDefault(x => x.Name == "AddContactToState");
      if (instance != null)
      {
        var count = instance.GetParameters().Length;
        // A four-parameter form gets true as its last argument; any other count gets three
        // arguments.
        if (count == 4)
        {
          object[] parameters = new object[] { resumeCartRequest.UserId, planId, stateId, true };
          // A null target means the method is invoked as static.
          instance.Invoke(null, parameters);
          return;
        }
        {
          object[] parameters = new object[] { resumeCartRequest.UserId, planId, stateId };
          instance.Invoke(null, parameters);
        }
      }
    }
  }
}
