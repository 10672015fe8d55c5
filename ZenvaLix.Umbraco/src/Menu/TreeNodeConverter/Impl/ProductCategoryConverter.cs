/*
 * Converts content of NodeType "productCategory" or "category" into a category node. Unlike the
 * base, it always builds the id with the fixed key "Category", so both input types share one id
 * scheme, and it rebuilds Source from that id.
 */
using System;
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class ProductCategoryConverter : CommonConverter, ITreeNodeConverter
    {
        /// <summary>
        /// The base keeps its copy of the service private, so this class stores its own reference
        /// in order to call it.
        /// </summary>
        private readonly ITreeNodeConverterService _treeNodeConverterService;

        public ProductCategoryConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
            _treeNodeConverterService = treeNodeConverterService;
        }

        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "productCategory" || treeNodeContent.NodeType == "category";
        }
        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // Convert.ToInt32 runs without the base's TryParse check: a non-numeric ItemId throws
            // FormatException here, and a null one gives 0.
            node.NodeID = _treeNodeConverterService.GetNodeIdentifier("Category", System.Convert.ToInt32(treeNodeContent.ItemId));
            node.Action = string.Format("javascript:openCategory({0})", treeNodeContent.ItemId);
            node.NodeType = "category";
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
