/*
 * Code-behind for a page that gives its markup a client dependency shell and two placeholders, one
 * for scripts and one for styles; loading it runs no code.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Web.Shell.Web.Controls;

namespace ZenvaLix.Web.UI.ZenvaLix.Resources.Sitecore8
{
    public class zenvaLix : Page
    {
        protected ClientDependencyShell ClientDependency;
        protected PlaceHolder JavaScriptPlaceHolder;
        protected PlaceHolder CssPlaceHolder;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
