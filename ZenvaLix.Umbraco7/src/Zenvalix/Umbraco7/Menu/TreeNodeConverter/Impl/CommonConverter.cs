/*
 * Holds the conversion shared by the tree node converters: Convert copies icon, id, text, menu,
 * child flag, type, dimming and action from the content onto the Umbraco tree node. The derived
 * converters call it first and then overwrite what they need. The option handler maps each content
 * option to a menu action, the converter service builds the node id, and the resource manager
 * localizes icon names. Supports must be overridden, because the base version throws.
 */
using System;
using umbraco.cms.businesslogic;
using umbraco.cms.presentation;
using umbraco.cms.presentation.Trees;
using umbraco.interfaces;
using System.Linq;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public abstract class CommonConverter : ITreeNodeConverter
    {
        /// <summary>
        /// ResourceManager is set by property, not by the constructor. GetIconUrl needs it, so it
        /// must be in place before Convert runs.
        /// </summary>
        [Mandatory]
        public IResourceManager ResourceManager { get; set; }

        private readonly IOptionHandler _optionHandler;
        private readonly ITreeNodeConverterService _treeNodeConverterService;

        protected CommonConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService)
        {
            _optionHandler = optionHandler;
            _treeNodeConverterService = treeNodeConverterService;
        }

        public virtual bool Supports(ITreeNodeContent treeNodeContent)
        {
            throw new InvalidOperationException();
        }

        public virtual XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            // Icon must not be null, because StartsWith is called on it right after.
            node.Icon = GetIconUrl(treeNodeContent.Icon);
            // Icons under "/Apps" use the app path as given instead of the localized images
            // folder. Example: "/Apps/x.png" gives "../../Zenvalix//Apps/x.png".
            if(treeNodeContent.Icon.StartsWith("/Apps"))
            {
                node.Icon = GetAppIconUrl(treeNodeContent.Icon);
            }

            int i;
            // NodeID is only replaced when ItemId is a whole number; otherwise the node keeps the
            // id it came with.
            if(Int32.TryParse(treeNodeContent.ItemId, out i))
            {
                node.NodeID = _treeNodeConverterService.GetNodeIdentifier(treeNodeContent.NodeType, System.Convert.ToInt32(treeNodeContent.ItemId));
            }
            node.OpenIcon = GetIconUrl(treeNodeContent.Icon);
            
            node.Text = treeNodeContent.Name;
            // Each option becomes one menu entry, in the order the content lists them.
            node.Menu = treeNodeContent.Options.Select(_optionHandler.GetAction).ToList();
            node.HasChildren = treeNodeContent.HasChildren;
            node.NodeType = treeNodeContent.NodeType;
            
            if (treeNodeContent.DimNode)
            {
                node.Style.DimNode();
            }
            if (!string.IsNullOrEmpty(treeNodeContent.Action))
            {
                // A "~/" action is made relative, so "~/x.aspx" gives
                // "openContentPage('../x.aspx')". Any other action is prefixed with "Zenvalix".
                if (treeNodeContent.Action.StartsWith("~/"))
                {
                    node.Action = string.Format("javascript:openContentPage('{0}')", treeNodeContent.Action.Replace("~/","../"));
                }
                else
                {
                    node.Action = string.Format("javascript:openContentPage('Zenvalix{0}')", treeNodeContent.Action);
                }
            }

            // Source is filled only when it is still empty and an id exists. Converters that
            // change NodeID afterwards must set Source again themselves.
            if(String.IsNullOrEmpty(node.Source) && !String.IsNullOrEmpty(node.NodeID))
            {
                node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            }

            return node;
        }

        private string GetAppIconUrl(string icon)
        {
            return string.Format("../../Zenvalix/{0}", icon);
        }

        public string GetIconUrl(string icon)
        {
            return string.Format("../../Zenvalix/images/ui/{0}", ResourceManager.GetLocalizedIcon(icon));
        }
    }
}
