/*
 * Master page code-behind that holds placeholders for scripts, styles and content, plus a
 * ClientDependencyShell control; its load handler does nothing.
 */
using ClientDependency.Core;
using System;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Web.Shell.Masterpages
{
    public class MasterPageShell : System.Web.UI.MasterPage
    {
        /// <summary>
        /// During init, this control adds the shell resource controls to the ClientDependencyLoader
        /// shared by the request.
        /// </summary>
        protected Web.Controls.ClientDependencyShell ClientDependency;
        protected System.Web.UI.WebControls.PlaceHolder JavaScriptPlaceHolder;
        protected System.Web.UI.WebControls.PlaceHolder CssPlaceHolder;
        protected System.Web.UI.WebControls.ContentPlaceHolder ContentPlacerHolder;
        protected System.Web.UI.WebControls.ContentPlaceHolder ShellJavscriptPlaceHolder;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
