/*
 * Master page code-behind that declares layout control fields and does nothing on load.
 */
using System;

namespace ZenvaLix.Web.Shell.Masterpages
{
    using System.Web.UI;
    using System.Web.UI.WebControls;

    using ZenvaLix.Web.Shell.Web.Controls;

    public partial class MasterPageShell : MasterPage 
    {
        /// <summary>
        /// This shell control's initialisation attaches the request's shared dependency loader and
        /// adds the resolved resource controls to it.
        /// </summary>
        protected ClientDependencyShell ClientDependency;
        protected PlaceHolder JavaScriptPlaceHolder;
        protected PlaceHolder CssPlaceHolder;
        protected ContentPlaceHolder ContentPlacerHolder;
        protected ContentPlaceHolder ShellJavscriptPlaceHolder;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
