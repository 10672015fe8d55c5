/*
 * Turns tree node content into the NodeItem sent to clients. Most fields are copied directly. The
 * url and each option are produced by ordered lists of pluggable converters, where the first
 * converter whose TryConvert succeeds supplies the value. The node's item id and context id are
 * passed to every url and option converter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Tree;

namespace ZenvaLix.Web.Api.Services.Nodes
{
    internal class TreeNodeContentToTreeNodeConverter : ITreeNodeContentToTreeNodeConverter
    {
        /// <summary>
        /// Order matters: earlier converters take precedence over later ones for the same input.
        /// </summary>
        private readonly List<ITreeNodeTypeToUrlConverter> _urlConverters;
        private readonly List<ITreeNodeOptionToOptionItemConverter> _optionConverters;

        public TreeNodeContentToTreeNodeConverter(List<ITreeNodeTypeToUrlConverter> urlConverters, List<ITreeNodeOptionToOptionItemConverter> optionConverters)
        {
            _urlConverters = urlConverters;
            _optionConverters = optionConverters;
        }

        public NodeItem Convert(ITreeNodeContent node)
        {
            var result = new NodeItem
                {
                    AutoLoad = node.AutoLoad,
                    HasChildren = node.HasChildren,
                    DimNode = node.DimNode,
                    Icon = node.Icon,
                    Id = node.ItemId,
                    Name = node.Name,
                    NodeType = node.NodeType,
                    Options = ConvertOptions(node.Options, node.ItemId, node.ItemContextId),
                    Url = GenerateUrl(node.NodeType, node.ItemId, node.ItemContextId)
                };
            return result;
        }

        /// <summary>
        /// An out argument is always assigned by the callee, so String.Empty survives only when the
        /// list is empty. If no converter succeeds, the url is whatever the last one wrote.
        /// </summary>
        private string GenerateUrl(string nodeType, string itemId, string itemContextId)
        {
            var url = String.Empty;
            foreach (var converter in _urlConverters)
            {
                if (converter.TryConvert(nodeType, itemId, itemContextId, out url))
                {
                    break;
                }
            }
            return url;
        }

        /// <summary>
        /// The parentId argument receives the node's item context id. ToList runs every option
        /// conversion immediately rather than lazily.
        /// </summary>
        private List<IOptionItem> ConvertOptions(IEnumerable<ITreeNodeOption> options, string id, string parentId)
        {
            return options.Select<ITreeNodeOption, IOptionItem>(x => ConvertOption(x, id, parentId)).ToList();
        }

        /// <summary>
        /// This returns null only for an empty converter list. Otherwise an unmatched option gets
        /// the last converter's out value.
        /// </summary>
        private IOptionItem ConvertOption(ITreeNodeOption option, string itemId, string itemContextId)
        {
            IOptionItem result = null;
            foreach (var converter in _optionConverters)
            {
                if (converter.TryConvert(option, itemId, itemContextId, out result))
                {
                    break;
                }
            }
            return result;
        }
    }
}
