// Stand-in for Umbraco 7's legacy tree request (umbraco/tree.aspx; a CMS host, not rebuilt): for a signed-in back-office
// user, makes the tree that ~/config/trees.config registers under the request's treeType, for the section it names there,
// and answers with the children of the node nodeKey names, as XML, one <tree> element per node; without nodeKey, with
// the tree's root node holding them (or the children alone when the tree shows no root). With js=true it answers with the
// script functions the tree's nodes call instead. A request that is not signed in gets 401.
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml.Linq;

namespace umbraco.cms.presentation.Trees
{
    public class TreeRequestHandler : IHttpHandler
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

            var query = context.Request.QueryString;
            var registration = XDocument.Load(context.Server.MapPath("~/config/trees.config")).Root.Elements("add")
                .FirstOrDefault(x => (string)x.Attribute("alias") == query["treeType"]);
            if (registration == null)
            {
                context.Response.StatusCode = 404;
                return;
            }

            var tree = (BaseTree)Activator.CreateInstance(Type.GetType((string)registration.Attribute("type"), true), (string)registration.Attribute("application"));
            tree.TreeAlias = query["treeType"];
            tree.NodeKey = query["nodeKey"] ?? string.Empty;
            tree.ShowContextMenu = query["contextMenu"] != "false";
            tree.IsDialog = query["isDialog"] == "true";
            TreeDialogModes dialogMode;
            tree.DialogMode = Enum.TryParse(query["dialogMode"], out dialogMode) ? dialogMode : TreeDialogModes.none;

            if (query["js"] == "true")
            {
                var script = new StringBuilder();
                tree.RenderJS(ref script);
                context.Response.ContentType = "text/javascript";
                context.Response.Write(script.ToString());
                return;
            }

            var children = new XmlTree();
            tree.Render(ref children);
            var result = new XElement("tree");
            var rootNode = tree.NodeKey.Length == 0 ? tree.GetRootNode() : null;
            var parent = rootNode == null ? result : ToXml(rootNode);
            parent.Add(children.Select(ToXml));
            if (parent != result)
            {
                result.Add(parent);
            }
            context.Response.ContentType = "text/xml";
            context.Response.Write(result.ToString());
        }

        private static XElement ToXml(XmlTreeNode node)
        {
            return new XElement("tree",
                new XAttribute("nodeID", node.NodeID ?? ""),
                new XAttribute("text", node.Text ?? ""),
                new XAttribute("action", node.Action ?? ""),
                new XAttribute("src", node.Source ?? ""),
                new XAttribute("icon", node.Icon ?? ""),
                new XAttribute("openIcon", node.OpenIcon ?? ""),
                new XAttribute("nodeType", node.NodeType ?? ""),
                new XAttribute("hasChildren", node.HasChildren ? "true" : "false"),
                new XAttribute("menu", string.Join(",", node.Menu.Select(x => x.Alias))),
                new XAttribute("dimmed", node.Style.Dimmed ? "true" : "false"));
        }
    }
}
