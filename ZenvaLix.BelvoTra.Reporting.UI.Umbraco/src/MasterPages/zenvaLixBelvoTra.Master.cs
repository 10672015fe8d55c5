/*
 * Master page that asks its content page for a tab view control during initialisation and places
 * it in TabViewPlaceHolder. Any page using this master must implement ITabView. The protected
 * fields are the server controls declared in the markup, which ASP.NET assigns before OnInit runs.
 */
using System;
using System.Web.UI;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using System.Web.UI.WebControls;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.MasterPages
{
    public partial class zenvaLixBelvoTra : MasterPage
    {
        /// <summary>
        /// Holds the control returned by the page so the master keeps a reference to the tab view
        /// it placed.
        /// </summary>
        private Control TabView;

        protected override void OnInit(EventArgs e)
        {
            // The base initialisation runs first, then the tab view is added.
            base.OnInit(e);

            // The cast throws InvalidCastException when the content page does not implement
            // ITabView.
            TabView = ((ITabView) Page).InitializeTabView();
            // Adding the control during Init puts it in the control tree early enough to take part
            // in view state and postback handling.
            TabViewPlaceHolder.Controls.Add(TabView);
        }

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        /// <summary>
        /// TabViewPlaceHolder control.
        /// </summary>
        protected global::System.Web.UI.WebControls.PlaceHolder TabViewPlaceHolder;

        /// <summary>
        /// ContentArea control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentArea;

        /// <summary>
        /// Head1 control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        /// <summary>
        /// ClientDependency control.
        /// </summary>
        protected global::ZenvaLix.Presentation.Web.Controls.ClientDependency ClientDependency;

        /// <summary>
        /// Head control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ContentPlaceHolder Head;

        /// <summary>
        /// aspnetForm control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm aspnetForm;

        /// <summary>
        /// ScriptManager1 control.
        /// </summary>
        protected global::System.Web.UI.ScriptManager ScriptManager1;

        /// <summary>
        /// cphMain control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ContentPlaceHolder cphMain;

        /// <summary>
        /// cphScripts control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ContentPlaceHolder cphScripts;
    }
}
