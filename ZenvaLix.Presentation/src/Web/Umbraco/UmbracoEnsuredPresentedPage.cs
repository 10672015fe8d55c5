/*
 * Base admin page that resolves its presenter from ObjectFactory, injects the view, wires events
 * and hydrates the view in OnInit. An app setting can skip the Umbraco base initialisation for
 * test runs. SetActiveTab picks which tab of a TabView opens first, from a posted hidden field,
 * the query string or the page's stored admin settings. It turns a tab's virtual path into its
 * position among the enabled tabs.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.UI;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Presenters;

using ZenvaLix.Presentation.Views;
using umbraco.BasePages;
using ZenvaLix.EntitiesV2;
using umbraco.uicontrols;

namespace ZenvaLix.Presentation.Web.Umbraco
{
    /// <summary>
    /// Page that inherits from an umbraco ensured page and injects the presenter specified
    /// by the type parameter.
    /// </summary>
    /// <typeparam name="TPresenter">The presenter to inject</typeparam>
    public abstract class UmbracoEnsuredPresentedPage<TPresenter, TView> : UmbracoProtectedPage where TPresenter : IPresenter<TView> where TView : IView
    {
        private TPresenter _presenter;

        protected abstract TView ViewToInject { get; }

        protected override void OnInit(EventArgs e)
        {
            //Resolve presenter to be used on this page based on infrastructure
            _presenter = ObjectFactory.Instance.Resolve<TPresenter>();
            _presenter.InjectView(ViewToInject);
            _presenter.WireEvents();
            // HydrateView runs here, before base.OnInit, so the view is filled before Umbraco's
            // own initialisation and before the Load event.
            _presenter.HydrateView();

            //For Unit testings when ObjectFactory and the rest is mocked/Unit-tested
            bool inUmbracoContext;
            // A missing or unparseable setting counts as true; only an explicit "false" skips
            // base.OnInit and with it the Umbraco page initialisation.
            if (!bool.TryParse(ConfigurationManager.AppSettings["inUmbracoContext"], out inUmbracoContext))
                inUmbracoContext = true;

            if (inUmbracoContext)
                base.OnInit(e);
        }

        protected void SetActiveTab(TabView tabView)
        {
            // Priority is the hidden field from a postback, then the CurrentTab query value, then
            // the admin page's default ActiveTab; zero means leave the first tab.
            int activeTab = 0;
            int? queryValue = tabView.GetActiveTabFromHiddenField();
            if (queryValue.HasValue)
            {
                activeTab = queryValue.Value;
            }
            else if (!string.IsNullOrEmpty(QueryString.Catalog.CurrentTab))
            {
                activeTab = GetActiveTabNumber(QueryString.Catalog.CurrentTab);
            }
            else
            {
                string fullName = this.Page.GetType().FullName;
                var admin = AdminPage.SingleOrDefault(a => a.FullName == fullName);
                if (admin != null)
                    activeTab = GetActiveTabNumber(admin.ActiveTab);

            }

            // The tab number is padded to two digits, so tab 3 on a TabView with ClientID "tv"
            // activates element "tv_tab03".
            if (activeTab > 0)
                this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), tabView.ClientID + "TabviewStartUp2", string.Format("<script language='javascript'>jQuery(document).ready(function() {{setActiveTab('{0}','{0}_tab{1}',{0}_tabs);}})</script>", tabView.ClientID, activeTab.ToString().PadLeft(2,'0')));
        }

        private int GetActiveTabNumber(string pageName)
        {
            var fullname = this.Page.GetType().FullName;
            // SingleOrDefault throws if more than one admin page record has this page type's full
            // name.
            var adminPage = AdminPage.All().SingleOrDefault(a => a.FullName == fullname);

            if (adminPage == null)
                return 0;

            // Only enabled tabs of this page, ordered by SortOrder, are counted, so disabled tabs
            // do not shift the positions.
            var tabs = AdminTab.All().Where(a => a.AdminPage.AdminPageId == adminPage.AdminPageId && a.Enabled).OrderBy(a => a.SortOrder).Select(a => a.VirtualPath);
            int index = 1;
            foreach (var tab in tabs)
            {
                // Matching is case-insensitive and the index is 1-based: with enabled tabs a.ascx
                // then b.ascx, "B.ASCX" gives 2; no match gives 0.
                if (tab.Equals(pageName, StringComparison.InvariantCultureIgnoreCase))
                    return index;
                index++;
            }

            return 0;
        }
    }
}
