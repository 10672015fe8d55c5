// Stands in for Commerce Connect's visitor contact and engagement plans (Sitecore.Commerce.Contacts,
// Sitecore.Commerce.Automation, .MarketingAutomation, Sitecore.Commerce.Multishop) and for the Sitecore analytics
// state of a contact in a plan (Sitecore.Analytics.Automation.Data, in Sitecore.Analytics for the real host; here with
// the rest of the stand-in).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Sitecore.Analytics.Automation.Data;
using Sitecore.Data;

namespace Sitecore.Commerce.Contacts
{
    public class ContactFactory
    {
        private const string CookieName = "SC_ANALYTICS_GLOBAL_COOKIE";

        /// <summary>The visitor's contact id, kept in the visitor's analytics cookie and made on the visitor's first request.</summary>
        public virtual string GetContact()
        {
            var context = HttpContext.Current;
            var cookie = context.Request.Cookies[CookieName];
            if (cookie == null || string.IsNullOrEmpty(cookie.Value))
            {
                cookie = new HttpCookie(CookieName, Guid.NewGuid().ToString("N"));
                context.Request.Cookies.Set(cookie);
                context.Response.Cookies.Set(cookie);
            }
            return cookie.Value;
        }
    }
}

namespace Sitecore.Analytics.Automation.Data
{
    /// <summary>A contact in a state of an engagement plan.</summary>
    public class AutomationStateContext
    {
        public string ContactId { get; set; }

        public ID PlanId { get; set; }

        public ID StateId { get; set; }
    }
}

namespace Sitecore.Commerce.Automation
{
    public static class CommerceAutomationHelper
    {
        private static readonly List<AutomationStateContext> States = new List<AutomationStateContext>();

        /// <summary>Enrolls the contact in the state of the plan, once.</summary>
        public static void AddContactToState(string contactId, ID planId, ID stateId)
        {
            lock (States)
            {
                if (!States.Any(x => x.ContactId == contactId && x.PlanId.Equals(planId) && x.StateId.Equals(stateId)))
                    States.Add(new AutomationStateContext { ContactId = contactId, PlanId = planId, StateId = stateId });
            }
        }
    }
}

namespace Sitecore.Commerce.Multishop
{
    /// <summary>The engagement plan of a shop's abandoned carts: the plan's id and the id of the state a new cart's contact enters.</summary>
    public interface IEaPlanProvider
    {
        Tuple<ID, ID> GetEaPlanId(string shopName);
    }
}

namespace Sitecore.Commerce.Automation.MarketingAutomation
{
    using Sitecore.Commerce.Multishop;

    /// <summary>The host's abandoned-carts plan, the same for every shop, and its first state.</summary>
    public class EaPlanProvider : IEaPlanProvider
    {
        private static readonly ID Plan = ID.Parse("{7C6B4E3A-4C1D-4F0E-9B7A-2A51D1C3E001}");
        private static readonly ID NewCart = ID.Parse("{7C6B4E3A-4C1D-4F0E-9B7A-2A51D1C3E002}");

        public Tuple<ID, ID> GetEaPlanId(string shopName)
        {
            return Tuple.Create(Plan, NewCart);
        }
    }
}
