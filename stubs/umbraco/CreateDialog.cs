// Stand-in for Umbraco 7's legacy create dialog (umbraco/create.aspx; a CMS host, not rebuilt): for a signed-in back-office
// user, shows the create control that ~/umbraco/config/create/ui.xml names for the request's nodeType (a path under the
// back office, such as /zenvalix/settings/orders/CreateCurrency.ascx); the control reads the node's id (nodeId) and name
// from the same query string and makes the item itself.
using System;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Xml.Linq;

namespace umbraco.cms.presentation
{
    public class Create : BasePages.UmbracoEnsuredPage
    {
        protected PlaceHolder UI;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            var nodeType = XDocument.Load(Server.MapPath(GlobalSettings.Path + "/config/create/ui.xml")).Root.Elements("nodeType")
                .FirstOrDefault(x => (string)x.Attribute("alias") == Request.QueryString["nodeType"]);
            if (nodeType == null)
            {
                throw new HttpException(404, "No create dialog for the node type " + Request.QueryString["nodeType"]);
            }
            Title = (string)nodeType.Element("header");
            UI.Controls.Add(LoadControl(GlobalSettings.Path + (string)nodeType.Element("usercontrol")));
        }
    }
}
