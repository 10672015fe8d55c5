/*
 * Holds two code-behind classes: an empty user control and the definitions overview tab page. The
 * page checks the settings role both at load and when its tab view is built. Its content comes
 * from the resolved tab view builder, and its title from the DefinitionsOverview local resource.
 */
using ZenvaLix.Web.UI.Controls;
using ZenvaLix.Xslt;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using System;
using ZenvaLix.Security.GuardExtensions;

namespace ZenvaLix.Web.UI.ZenvaLix.Settings.Definitions
{
    /// <summary>
    /// User control with an empty load handler and no other members.
    /// </summary>
    public class EditDefinitionsOverview1 : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }

    public class EditDefinitionsOverview : ProtectedPage, ITabView, INamedReadOnly
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Checking the role at load turns away users without the settings role even when the
            // tab view is not built.
            Guard.Against.NoSettingsRole();
        }

        /// <summary>
        /// Guarded again, because the tab view can be built separately from Page_Load.
        /// </summary>
        public System.Web.UI.Control InitializeTabView()
        {
            Guard.Against.NoSettingsRole();
            return ObjectFactory.Instance.Resolve<ITabViewBuilder>().BuildTabView(this);
        }

        public string Name
        {
            get
            {
                return GetLocalResourceObject("DefinitionsOverview").ToString();
            }
        }
    }
}
