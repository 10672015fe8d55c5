/*
 * Opens the back office's stores start page under a signed-in request and checks the tab view it
 * builds from the database. The page is the code-behind subclassed under ASP.NET's compiled name,
 * with tab controls loading as literals. A second test checks that the safe drop-down matches a
 * selected value regardless of letter case.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Web.UI.ZenvaLix.Catalog;
using Xunit;

namespace ZenvaLix.Tests
{
    /// <summary>The back office's frame (ZenvaLix.Presentation): the tab views of its pages.</summary>
    [Collection("database")]
    public class PresentationTests
    {
        /// <summary>
        /// The stores start page as ASP.NET compiles it from Catalog/StoresStartPage.aspx; the controls of its tabs stand as
        /// literals holding their paths.
        /// </summary>
        private class umbraco_zenvalix_catalog_storesstartpage_aspx : StoresStartPage, IView
        {
            /// <summary>
            /// Returns the path in a literal, so the section's OriginalName can be checked without
            /// loading the control.
            /// </summary>
            Control IView.LoadControl(string path) => new Literal { Text = path };
        }

        [Fact]
        public void The_stores_start_page_opens_on_the_tabs_that_the_database_gives_it_titled_from_the_Tabs_resource()
        {
            // The request's path is the page's URL, and the page reads that request when it is
            // built.
            var request = new Request("/umbraco/zenvalix/Catalog/StoresStartPage.aspx");
            var ticket = new FormsAuthenticationTicket(1, "admin", DateTime.Now, DateTime.Now.AddHours(1), false, "");
            // Adds a forms-authentication cookie named UMB_UCONTEXT, holding an encrypted ticket
            // for "admin" that is valid for an hour, so the page opens as a signed-in user.
            request.Context.Request.Cookies.Add(new HttpCookie("UMB_UCONTEXT", FormsAuthentication.Encrypt(ticket)));

            var page = new umbraco_zenvalix_catalog_storesstartpage_aspx();
            var tabView = (SectionGroup)page.InitializeTabView();

            // The database gives this page exactly one tab, named "Overview", which loads
            // StoresStartPageWidgets.ascx. The first tab, index 0, is the active one.
            var overview = Assert.Single(tabView.Sections);
            Assert.Equal("Overview", overview.Name);
            Assert.Equal("StoresStartPageWidgets.ascx", overview.OriginalName);
            Assert.Equal(0, tabView.ActiveTabId);
            Assert.Equal("Product catalog dashboard", page.Name);
        }

        [Fact]
        public void A_safe_list_that_ignores_casing_selects_the_item_whatever_the_casing_of_the_value()
        {
            new Request("/");
            var list = new SafeDropDownList { IgnoreCasing = true };
            list.Items.Add("Red");
            list.Items.Add("Blue");
            // With IgnoreCasing set, "blue" selects the item "Blue", and SelectedValue returns the
            // item's own casing.
            list.SelectedValue = "blue";
            Assert.Equal("Blue", list.SelectedValue);
        }
    }
}
