/*
 * Turns the request's query string into attributes of a zenvalix-content-picker AngularDirective
 * and adds it to TreePlaceholder on each load, so the URL configures the client-side picker.
 */
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Web.UI.ZenvaLix
{
    public partial class ContentTree : ProtectedPage
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
            IDictionary<string, string> attributes = new Dictionary<string, string>();
            foreach (string key in Request.QueryString.AllKeys)
            {
                // Null keys (a bare ?foo) and blank values are skipped. A repeated key gives its
                // values joined by commas, so a=1&a=2 becomes "1,2".
                if (!string.IsNullOrWhiteSpace(key) && !string.IsNullOrWhiteSpace(Request.QueryString[key]))
                {
                    attributes[key] = Request.QueryString[key];
                }
            }

            AngularDirective contentTree = new AngularDirective("zenvalix-content-picker", attributes);
            TreePlaceholder.Controls.Add(contentTree);
        }
    }
}
