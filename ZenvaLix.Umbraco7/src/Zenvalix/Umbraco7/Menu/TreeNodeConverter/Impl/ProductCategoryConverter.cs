/*
 * Converts category items, under either of two node type names, into tree nodes whose identifier
 * is rebuilt by the converter service. System.Convert is aliased because, inside this class, the
 * name Convert refers to the overriding method.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;
using SystemConverter = System.Convert;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class ProductCategoryConverter : CommonConverter
    {
        /// <summary>
        /// This class keeps its own reference to the service so Convert can build the category
        /// identifier.
        /// </summary>
        private readonly ITreeNodeConverterService _treeNodeConverterService;

        public ProductCategoryConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
            _treeNodeConverterService = treeNodeConverterService;
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            // Both "productCategory" and "category" end up as the same "category" node type.
            return treeNodeContent.NodeType == "productCategory" || treeNodeContent.NodeType == "category";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // ItemId must convert to an int. System.Convert throws for text that is not a number
            // and gives 0 for null, and the result is passed to the service with the "Category"
            // prefix.
            node.NodeID = _treeNodeConverterService.GetNodeIdentifier("Category", SystemConverter.ToInt32(treeNodeContent.ItemId));
            node.Action = string.Format("javascript:openCategory({0})", treeNodeContent.ItemId);
            node.NodeType = "category";
            // This runs after NodeID is replaced, so the URL uses the service-built identifier.
            // Moving it above that assignment would build the URL from the base identifier
            // instead.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
