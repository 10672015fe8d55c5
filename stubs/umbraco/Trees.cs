// Stand-in for Umbraco 7's legacy trees, the trees of Umbraco 4/6 (umbraco.cms.presentation.Trees; a CMS host, not rebuilt): the base of a tree
// that a section's back office shows, the nodes it renders and the address the back office asks for a node's children
// (the tree request, served by TreeRequestHandler; umbraco.uicontrols.TreeUrlGenerator).
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web;
using umbraco.interfaces;

namespace umbraco.cms.presentation.Trees
{
    public enum TreeDialogModes
    {
        none,
        fulllink,
        locallink,
        id
    }

    public abstract class BaseTree
    {
        protected BaseTree(string application)
        {
            app = application;
        }

        /// <summary>The section the tree belongs to.</summary>
        public string app { get; set; }

        /// <summary>The tree's alias, as registered in trees.config.</summary>
        public string TreeAlias { get; set; }

        /// <summary>The key of the node whose children are asked for; empty for the tree's root.</summary>
        public string NodeKey { get; set; }

        public bool ShowContextMenu { get; set; }

        public bool IsDialog { get; set; }

        public TreeDialogModes DialogMode { get; set; }

        /// <summary>Adds the children of the node NodeKey names to the tree.</summary>
        public abstract void Render(ref XmlTree tree);

        /// <summary>Adds the script functions the tree's nodes call.</summary>
        public abstract void RenderJS(ref StringBuilder Javascript);

        /// <summary>Fills in the tree's root node, or sets it to null for a tree that shows no root.</summary>
        protected abstract void CreateRootNode(ref XmlTreeNode rootNode);

        /// <summary>The root node of the tree, or null for a tree that shows none.</summary>
        public XmlTreeNode GetRootNode()
        {
            var rootNode = XmlTreeNode.Create(this);
            CreateRootNode(ref rootNode);
            return rootNode;
        }
    }

    public class XmlTree : IEnumerable<XmlTreeNode>
    {
        private readonly List<XmlTreeNode> _nodes = new List<XmlTreeNode>();

        public void Add(XmlTreeNode node)
        {
            _nodes.Add(node);
        }

        public IEnumerator<XmlTreeNode> GetEnumerator()
        {
            return _nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class XmlTreeNode
    {
        private XmlTreeNode()
        {
            Menu = new List<IAction>();
            Style = new NodeStyle();
        }

        /// <summary>A new node of the tree, with an empty menu.</summary>
        public static XmlTreeNode Create(BaseTree tree)
        {
            return new XmlTreeNode();
        }

        public string NodeID { get; set; }

        public string NodeType { get; set; }

        public string Text { get; set; }

        /// <summary>What a click on the node runs, such as "javascript:openCategory(12)".</summary>
        public string Action { get; set; }

        public string Icon { get; set; }

        public string OpenIcon { get; set; }

        /// <summary>The tree request that gives the node's children.</summary>
        public string Source { get; set; }

        public bool HasChildren { get; set; }

        public List<IAction> Menu { get; set; }

        public NodeStyle Style { get; private set; }

        /// <summary>Shows the node dimmed (the older hosts' form of Style.DimNode).</summary>
        public void DimNode()
        {
            Style.DimNode();
        }
    }

    public class NodeStyle
    {
        /// <summary>True when the node is shown dimmed.</summary>
        public bool Dimmed { get; private set; }

        public void DimNode()
        {
            Dimmed = true;
        }
    }
}

namespace umbraco.uicontrols
{
    using umbraco.cms.presentation.Trees;

    /// <summary>The address of a tree request.</summary>
    public class TreeUrlGenerator
    {
        public int StartNodeID { get; set; }

        public string TreeType { get; set; }

        public bool ShowContextMenu { get; set; }

        public bool IsDialog { get; set; }

        public TreeDialogModes DialogMode { get; set; }

        public string App { get; set; }

        public string NodeKey { get; set; }

        /// <summary>The tree request for the children of the node NodeKey names: umbraco/tree.aspx on the back office's path.</summary>
        public string GetServiceUrl()
        {
            return string.Format("{0}/tree.aspx?id={1}&treeType={2}&contextMenu={3}&isDialog={4}&dialogMode={5}&app={6}&nodeKey={7}",
                GlobalSettings.Path, StartNodeID, HttpUtility.UrlEncode(TreeType), ShowContextMenu.ToString().ToLowerInvariant(),
                IsDialog.ToString().ToLowerInvariant(), DialogMode, HttpUtility.UrlEncode(App), HttpUtility.UrlEncode(NodeKey));
        }
    }
}

namespace umbraco.cms.presentation.Trees
{
    public class TreeService : umbraco.uicontrols.TreeUrlGenerator
    {
        public TreeService(int startNodeID, string treeType, bool showContextMenu, bool isDialog, TreeDialogModes dialogMode, string app, string nodeKey)
        {
            StartNodeID = startNodeID;
            TreeType = treeType;
            ShowContextMenu = showContextMenu;
            IsDialog = isDialog;
            DialogMode = dialogMode;
            App = app;
            NodeKey = nodeKey;
        }
    }
}
