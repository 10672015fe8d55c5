/*
 * Maps tree content to an Umbraco XmlTreeNode; every concrete converter calls this mapping first
 * through base.Convert and then adjusts the result. It sets icons, id, text, context menu, child
 * flag, node type, dimming, click action and Source from the content and the two injected
 * services. Derived classes hide Supports and Convert with new and redeclare ITreeNodeConverter,
 * so calls through the interface reach their versions. A call through a CommonConverter reference
 * reaches these base members instead.
 */
using System;
using System.Linq;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using System.Web;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public abstract class CommonConverter : ITreeNodeConverter
    {
        private readonly IOptionHandler _optionHandler;
        private readonly ITreeNodeConverterService _treeNodeConverterService;

        protected CommonConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService)
        {
            _optionHandler = optionHandler;
            _treeNodeConverterService = treeNodeConverterService;
        }

        /// <summary>
        /// Throws InvalidOperationException on every call; each converter supplies its own Supports
        /// by hiding this one.
        /// </summary>
        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            throw new InvalidOperationException();
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            // Icon must be non-null, since StartsWith is called on it below; for example,
            // "cat.png" becomes "../../zenvaLix/images/ui/cat.png".
            node.Icon = GetIconUrl(treeNodeContent.Icon);

            // Icons under "/Apps" come from the add-on root instead of the ui images folder, e.g.
            // "/Apps/x.png" gives "../../zenvaLix//Apps/x.png".
            if (treeNodeContent.Icon.StartsWith("/Apps"))
            {
                node.Icon = GetAppIconUrl(treeNodeContent.Icon);
            }

            int prodcatid;

            // The service-built id is used only when ItemId parses as an int; otherwise NodeID
            // keeps whatever value the incoming node already had.
            if (int.TryParse(treeNodeContent.ItemId, out prodcatid))
            {
                node.NodeID = _treeNodeConverterService.GetNodeIdentifier(treeNodeContent.NodeType, System.Convert.ToInt32(treeNodeContent.ItemId));
            }
            
            // OpenIcon is always built with the ui images path, even when Icon was redirected to
            // the add-on root above.
            node.OpenIcon = GetIconUrl(treeNodeContent.Icon);
            node.Text = treeNodeContent.Name;
            // Each option becomes a context menu action through the option handler, in the same
            // order as the content's options.
            node.Menu = treeNodeContent.Options.Select(_optionHandler.GetAction).ToList();
            node.HasChildren = treeNodeContent.HasChildren;
            node.NodeType = treeNodeContent.NodeType;
            
            if (treeNodeContent.DimNode) node.Style.DimNode();

            // A null or empty Action leaves node.Action untouched, so the incoming node's value
            // stands until a derived converter sets its own.
            if (!string.IsNullOrEmpty(treeNodeContent.Action))
            {
                if (treeNodeContent.Action.StartsWith("~/"))
                {
                    // Replace swaps every "~/" in the path, so "~/orders/list.aspx" gives
                    // openContentPage('../orders/list.aspx').
                    node.Action = string.Format("javascript:openContentPage('{0}')", treeNodeContent.Action.Replace("~/", "../"));
                }
                else
                {
                    // Other actions are appended directly, so "/orders.aspx" gives
                    // 'zenvalix/orders.aspx'.
                    node.Action = string.Format("javascript:openContentPage('zenvalix{0}')", treeNodeContent.Action);
                }
            }

            // Source is filled only when none is set yet and an id exists; several derived
            // converters change NodeID afterwards and rebuild Source themselves.
            if(string.IsNullOrEmpty(node.Source) && !string.IsNullOrEmpty(node.NodeID) )
            {
                node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            }
            
            return node;
        }

        /// <summary>
        /// Public and static, so callers can build the same ui icon path without an instance.
        /// </summary>
        public static string GetIconUrl(string icon)
        {
            return string.Format("../../zenvaLix/images/ui/{0}", icon);
        }

        private string GetAppIconUrl(string icon)
        {
            return string.Format("../../zenvaLix/{0}", icon);
        }
    }
}
