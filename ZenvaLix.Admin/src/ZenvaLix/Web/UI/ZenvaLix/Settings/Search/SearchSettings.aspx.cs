/*
 * Settings tab page for search. Once the settings role guard passes, the resolved tab view builder
 * supplies its content, and the SearchSettingsHeader local resource supplies its title.
 */
using System;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Security.GuardExtensions;

namespace ZenvaLix.Web.UI.ZenvaLix.Settings.Search
{
    public class SearchSettings : ProtectedPage, ITabView, INamedReadOnly
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public Control InitializeTabView()
        {
            // Users without the settings role are stopped before any tab content is built.
            Guard.Against.NoSettingsRole();
            return ObjectFactory.Instance.Resolve<ITabViewBuilder>().BuildTabView(this);
        }

        /// <summary>
        /// An auto-property that no code in this class reads or writes.
        /// </summary>
        public Control TabView { get; set; }

        public string Name
        {
            get
            {
                return GetLocalResourceObject("SearchSettingsHeader").ToString();
            }
        }
    }
}
