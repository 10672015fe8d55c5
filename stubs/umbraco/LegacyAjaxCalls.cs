// Stand-in for Umbraco 7's legacy delete of a tree node (umbraco/webservices/legacyAjaxCalls.asmx/Delete; a CMS host, not
// rebuilt): for a signed-in back-office user, makes the delete task that ~/umbraco/config/create/ui.xml names for the
// posted nodeType and deletes the node: a numeric nodeId is the task's ParentID, any other (such as Category_12) is its
// Alias. Answers 404 for a node type without a delete task, 401 when not signed in.
using System;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using umbraco.interfaces;

namespace umbraco.presentation.webservices
{
    public class LegacyAjaxCalls : IHttpHandler
    {
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            if (context.User == null || !context.User.Identity.IsAuthenticated)
            {
                context.Response.StatusCode = 401;
                return;
            }

            var request = context.Request;
            var task = XDocument.Load(context.Server.MapPath(GlobalSettings.Path + "/config/create/ui.xml")).Root.Elements("nodeType")
                .Where(x => (string)x.Attribute("alias") == request["nodeType"])
                .Select(x => x.Descendants("delete").FirstOrDefault()).FirstOrDefault();
            if (task == null)
            {
                context.Response.StatusCode = 404;
                return;
            }

            var delete = (ITask)Activator.CreateInstance(Type.GetType((string)task.Attribute("type") + ", " + (string)task.Attribute("assembly"), true));
            int id;
            if (int.TryParse(request["nodeId"], out id))
            {
                delete.ParentID = id;
                delete.Alias = request["alias"];
            }
            else
            {
                delete.Alias = request["nodeId"];
            }
            context.Response.ContentType = "application/json";
            context.Response.Write(delete.Delete() ? "{\"d\":true}" : "{\"d\":false}");
        }
    }
}
