/*
 * Settings tab page for installing apps. It checks the settings role before the resolved tab view
 * builder builds its content, and it takes its header text from a local resource.
 */
using System;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Security.GuardExtensions;

namespace ZenvaLix.Web.UI.ZenvaLix.Settings.Apps
{
    public class InstallAppPage : ProtectedPage, ITabView, INamedReadOnly
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The guard runs before any control is built, so a user without the settings role never
        /// gets this tab's content.
        /// </summary>
        public Control InitializeTabView()
        {
            Guard.Against.NoSettingsRole();
            return ObjectFactory.Instance.Resolve<ITabViewBuilder>().BuildTabView(this);
        }

        public string Name
        {
            // The header text is looked up on every read and is not cached.
            get
            {
                return GetLocalResourceObject("AppInstallerHeader").ToString();
            }
        }
    }
}
