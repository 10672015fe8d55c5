/*
 * Start page of the settings section, shown as a tab built by the resolved ITabViewBuilder without
 * a save callback. Its tab title is the localized text menu_settings_root from the Admin
 * resources.
 */
using System;
using System.Web.UI;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Web.UI.ZenvaLix.Settings
{
    public partial class SettingsStartPage : ProtectedPage, ITabView, INamedReadOnly
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public Control InitializeTabView()
        {
            return ObjectFactory.Instance.Resolve<ITabViewBuilder>().BuildTabView(this);
        }

        public string Name
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IResourceManager>().GetLocalizedText("Admin", "menu_settings_root");
            }
        }
    }
}
