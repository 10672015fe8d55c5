/*
 * Base user control that reaches its view through the hosting page, which must implement TView,
 * and can show an error header on a TabPage. It also registers the shared ZenvaLix script when it
 * loads.
 */
using System;
using System.Linq;
using System.Web.UI;
using umbraco.uicontrols;
using System.Web.UI.WebControls;
using umbraco.BasePages;
using ZenvaLix.Presentation.Views;

namespace ZenvaLix.Presentation.Web
{
    /// <summary>
    /// Inherits from UserControl but is constrained to operate on the specificied view. This
    /// control enabled access to the views methods and properties.
    /// </summary>
    public class ViewEnabledControl<TView> : UserControl where TView : class, IView
    {
        protected override void OnLoad(EventArgs e)
        {
            ZenvaLix.Umbraco.UI.JavaScriptFactory.RegisterZenvaLixScript();
            base.OnLoad(e);
        }

        private TView _view;
        public TView View
        {
            get
            {
                if (_view == null)
                {
                    // The page is cast once and cached; a page that does not implement TView makes
                    // every read throw until a cast succeeds.
                    _view = Page as TView;
                    if (_view == null)
                    {
                        throw new InvalidOperationException("View was not of expected type.");
                    }
                }
                return _view;
            }
        }

        public void DisplayErrorMessage(TabPage tabPage)
        {
            DisplayErrorMessage(tabPage, default(string));
        }

        public void DisplayErrorMessage(TabPage tabPage, string message)
        {
            // Only null is replaced by the default text; an empty string is shown as an empty
            // header.
            if (message == null)
                message = "Your data cannot be saved. Ensure that all mandatory fields have been entered.";

            tabPage.ErrorHeader = message;
            tabPage.ErrorControl.Visible = true;

        }
    }
}
