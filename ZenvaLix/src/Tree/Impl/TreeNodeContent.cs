/*
 * Holds the data of one tree node. The node type, id and parent id are fixed at construction.
 * Every constructor ends in the string-id one, so all nodes start with the same defaults.
 */
namespace ZenvaLix.Tree.Impl
{
    using System;
    using System.Collections.Generic;

    public class TreeNodeContent : ITreeNodeContent
    {
        /// <summary>
        /// The id is converted to its string form, so numeric and string ids are stored alike.
        /// </summary>
        public TreeNodeContent(string nodeType, int id) 
            : this(nodeType, id.ToString())
        {
        }

        /// <summary>
        /// Nodes default to having children but not auto-loading.
        /// </summary>
        public TreeNodeContent(string nodeType, string id)
        {
            NodeType = nodeType;
            ItemId = id;
            AutoLoad = false;
            HasChildren = true;
            // Options starts as an empty list rather than null.
            Options = new List<ITreeNodeOption>();
        }
        public TreeNodeContent(string nodeType, int id, int parentId) 
            : this(nodeType, id)
        {
            // The parent id is stored as a string, in the same form as ItemId.
            ItemContextId = parentId.ToString();
        }

        public string NodeType { get; private set; }
        public string ItemId { get; private set; }

        /// <summary>
        /// Stays null unless the constructor taking a parent id was used.
        /// </summary>
        public string ItemContextId { get; private set; }

        public Guid? ItemGuid { get; set; }

        /// <summary>
        /// Stays 0 until set; TreeContentService.GetChildren assigns 10, 20, 30 and so on.
        /// </summary>
        public int SortOrder { get; set; }

        public string Name { get; set; }

        public string Icon { get; set; }

        public bool HasChildren { get; set; }

        public int ChildrenCount { get; set; }

        public bool AutoLoad { get; set; }

        public bool DimNode { get; set; }

        public IList<ITreeNodeOption> Options { get; set; }

        public string Action { get; set; }
    }
}
