/*
 * Maps tree content nodes to NodeItem models. Plain fields are copied across. The URL and each
 * option are made by trying the injected converters in list order until one reports success, so
 * list order sets which converter wins.
 */
using System.Linq;
using ZenvaLix.Web.Models;
using System.Collections.Generic;
using ZenvaLix.Tree;

namespace ZenvaLix.Web.Impl
{
    public class TreeNodeContentToTreeNodeConverter : ITreeNodeContentToTreeNodeConverter
    {
        private readonly List<ITreeNodeTypeToUrlConverter> _urlConverters;
        private readonly List<ITreeNodeOptionToOptionItemConverter> _optionConverters;

        public TreeNodeContentToTreeNodeConverter(List<ITreeNodeTypeToUrlConverter> urlConverters, List<ITreeNodeOptionToOptionItemConverter> optionConverters)
        {
            _urlConverters = urlConverters;
            _optionConverters = optionConverters;
        }

        public NodeItem Convert(ITreeNodeContent node)
        {
            // A null ItemGuid becomes Guid.Empty. The options are given the node's ItemId and
            // ItemContextId.
            return new NodeItem
            {
                AutoLoad = node.AutoLoad,
                HasChildren = node.HasChildren,
                DimNode = node.DimNode,
                Icon = node.Icon,
                Id = node.ItemId,
                Name = node.Name,
                NodeType = node.NodeType,
                Options = ConvertOptions(node.Options, node.ItemId, node.ItemContextId),
                Url = GenerateUrl(node),
                Guid = node.ItemGuid.GetValueOrDefault()
            };
        }

        private string GenerateUrl(ITreeNodeContent node)
        {
            string newUrl = string.Empty;

            // Each TryConvert writes newUrl, so after the loop it holds the value from the
            // converter that succeeded, or from the last converter tried.
            foreach (ITreeNodeTypeToUrlConverter urlConverter in _urlConverters)
            {
                if (urlConverter.TryConvert(node, out newUrl))
                {
                    break;
                }
            }

            // The node's Action is used when there are no converters, when none succeeds, or when
            // the result is empty.
            if (string.IsNullOrEmpty(newUrl))
            {
                newUrl = node.Action;
            }

            return newUrl;
        }

        /// <summary>
        /// The parentId parameter receives the node's ItemContextId. An options sequence with no
        /// items gives an empty list.
        /// </summary>
        private List<IOptionItem> ConvertOptions(IEnumerable<ITreeNodeOption> options, string id, string parentId)
        {
            return options.Select(x => ConvertOption(x, id, parentId)).ToList();
        }

        /// <summary>
        /// If no converter succeeds, the result is whatever the last converter wrote to its out
        /// parameter. With no converters at all, it is null.
        /// </summary>
        private IOptionItem ConvertOption(ITreeNodeOption option, string itemId, string itemContextId)
        {
            IOptionItem item = null;

            foreach (ITreeNodeOptionToOptionItemConverter converter in _optionConverters)
            {
                if (converter.TryConvert(option, itemId, itemContextId, out item))
                {
                    break;
                }
            }

            return item;
        }
    }
}
