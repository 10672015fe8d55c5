/*
 * Admin error page whose only logic is building its tab view through the resolved ITabViewBuilder.
 */
using System;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Web.UI.ZenvaLix.Information
{
    public class Error : ProtectedPage, ITabView
    {
        
        protected void Page_Load(object sender, EventArgs e)
        {
           
        }

        public System.Web.UI.Control InitializeTabView()
        {
            // Uses the three-argument builder overload and passes null for both extra arguments.
            return ObjectFactory.Instance.Resolve<ITabViewBuilder>().BuildTabView(this, null, null);
        }
    }
}
