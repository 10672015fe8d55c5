/*
 * Base for create-entity user controls: loading registers the shared script, and after creating an
 * entity a derived control calls BuildAndRegisterCreatedScript to redirect the content frame,
 * report the new child node and close the modal.
 */
using System;
using System.Web.UI;

namespace ZenvaLix.Umbraco.UI
{
    public abstract class UmbracoCreateEntityUserControl : UserControl
    {
        protected override void OnLoad(EventArgs e)
        {
            JavaScriptFactory.RegisterZenvaLixScript();
            base.OnLoad(e);
        }
        
        protected void BuildAndRegisterCreatedScript(string redirectUrl)
        {
            var script = JavaScriptFactory.CreateJavascript(new string[] {
                JavaScriptFactory.ContentFrameFunction(redirectUrl), 
                JavaScriptFactory.ChildNodeAddedFunction(), 
                JavaScriptFactory.CloseModalWindowFunction() });
            
            // With the same type and "refresh" key, any later registration on the same page is
            // ignored.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", script);
        }
    }
}
