/*
 * Fills a TabView with one tab page for each configured admin tab of a view. The view's full type
 * name selects an AdminPage record, and that record's enabled tabs are taken in sort order. For
 * each tab, the user control is loaded through the view and placed on a new tab page, with
 * optional save and delete menu buttons. Multilingual tabs repeat once for each language, and each
 * loaded control is given its culture code.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using umbraco.BusinessLogic;
using umbraco.cms.businesslogic.language;
using umbraco.uicontrols;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Umbraco.UI;

namespace ZenvaLix.Presentation.Web.Umbraco
{
    public class TabViewBuilder
    {
        protected IList<AdminTab> GetTabsForView(IView view)
        {
            string fullName = view.GetType().FullName;

            // Matches on the runtime type's full name, so a derived page class needs its own
            // configuration row.
            AdminPage adminPage = AdminPage.SingleOrDefault(p => p.FullName.Equals(fullName));

            if (adminPage == null)
                throw new ConfigurationErrorsException("No admin page configured for page. Please add " + fullName + " to zenvaLix_AdminPage.");

            var tabs = adminPage.AdminTabs.Where(tab => tab.Enabled).OrderBy(tab => tab.SortOrder);

            return tabs.ToList();
        }

        public void BuildTabView(TabView tabView, IView view)
        {
            BuildTabView(tabView, view, false);
        }

        public void BuildTabView(TabView tabView, IView view, bool databindTabView)
        {
            BuildTabView(tabView, view, databindTabView, null, null);
        }

        public void BuildTabView(TabView tabView, IView view, bool databindTabView, ImageClickEventHandler saveMethod)
        {
            BuildTabView(tabView, view, databindTabView, saveMethod, null);
        }

        public void BuildTabView(TabView tabView, IView view, bool databindTabView, ImageClickEventHandler saveMethod, ImageClickEventHandler deleteMethod)
        {
            IList<AdminTab> tabs = GetTabsForView(view);

            foreach (AdminTab tab in tabs)
            {
                if (!tab.MultiLingual)
                {
                    // The caption comes from the global Tabs resource, falling back to the raw key
                    // when no entry exists.
                    var resource = (string)HttpContext.GetGlobalResourceObject("Tabs", tab.ResouceKey);
                    if (string.IsNullOrEmpty(resource)) resource = tab.ResouceKey;
                    AddTabPage(tabView, tab, view, saveMethod, deleteMethod, resource);
                }
                else
                {
                    // Each language loads its own control instance, captioned with the language's
                    // friendly name and carrying its culture alias.
                    foreach (Language language in Language.getAll)
                    {
                        AddTabPage(tabView, tab, view, saveMethod, deleteMethod, language.FriendlyName, language.CultureAlias);
                    }
                }
            }

            // Binds the whole tab view only when asked; the shorter overloads pass false.
            if (databindTabView)
                tabView.DataBind();
        }

        private void AddTabPage(TabView tabView, AdminTab tab, IView view, ImageClickEventHandler saveMethod, ImageClickEventHandler deleteMethod, string text)
        {
            AddTabPage(tabView, tab, view, saveMethod, deleteMethod, text, null);
        }

        private void AddTabPage(TabView tabView, AdminTab tab, IView view, ImageClickEventHandler saveMethod, string text)
        {
            AddTabPage(tabView, tab, view, saveMethod, null, text, null);
        }

        private void AddTabPage(TabView tabView, AdminTab tab, IView view, ImageClickEventHandler saveMethod, ImageClickEventHandler deleteMethod, string text, string cultureCode)
        {

            Control control = view.LoadControl(tab.VirtualPath);

            // A null control, or one whose ShowTab is false, produces no tab page; ShowTab is read
            // before InitializeTabPage, so it cannot depend on the tab page.
            if (control == null)
                return;

            if (control is IHasTabPage && !((IHasTabPage)control).ShowTab)
                return;

            TabPage tabPage = tabView.NewTabPage(text);

            tabPage.Controls.Add(control);

            if (control is IMultiLingual)
                ((IMultiLingual)control).CultureCode = cultureCode;

            // A button appears only when the tab enables it and the caller supplied a handler.
            if (tab.HasSaveButton && saveMethod != null)
            {
                MenuImageButton saveButton = tabPage.Menu.NewImageButton();
                saveButton.Click += saveMethod;
                saveButton.ImageUrl = "/umbraco/images/editor/save.gif";
            }

            if (tab.HasDeleteButton && deleteMethod != null)
            {
                JavaScriptFactory.RegisterZenvaLixScript();

                MenuImageButton deleteButton = tabPage.Menu.NewImageButton();
                // The delete button skips validation, and a confirm dialog that returns false
                // cancels the postback.
                deleteButton.CausesValidation = false;
                deleteButton.Click += deleteMethod;
                deleteButton.ImageUrl = "/umbraco/LiveEditing/Modules/DeleteModule/delete.png";
                deleteButton.Attributes.Add("onclick", "if (confirm('Are you sure you want to delete?')) {return true; } else return false;");
            }

            if (control is IHasTabPage)
                ((IHasTabPage)control).InitializeTabPage(tabPage);
        }
    }

}
