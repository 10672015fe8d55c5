/*
 * Turns an ITreeNodeContent into the NodeItem shape sent to clients. It copies the node's plain
 * fields and works out its URL and each option through injected converter lists. Both lists are
 * tried in order and the first converter that reports success wins, so list order sets precedence.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Api.Web.DataTransferObjects;
using ZenvaLix.Infrastructure;
using ZenvaLix.Tree;

namespace ZenvaLix.Api.Web
{
    internal class TreeNodeContentToTreeNodeConverter: ITreeNodeContentToTreeNodeConverter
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
            // Options and Url both receive ItemId and ItemContextId, so converters can build links
            // for the item in its context.
            NodeItem item = new NodeItem()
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
            return item;
        }

        string GenerateUrl(string nodeType, string itemId, string itemContextId)
        {
            string url = string.Empty;
            // url is an out argument, so every failing converter also writes it. With no match it
            // ends as the last converter's output, and it stays string.Empty only when the list is
            // empty.
            foreach (ITreeNodeTypeToUrlConverter converter in _urlConverters)
            {               
                if(converter.TryConvert(nodeType, itemId, itemContextId, out url))
                {
                    break;
                }
            }
            return url;
        }

        List<IOptionItem> ConvertOptions(IEnumerable<ITreeNodeOption> options, string id, string parentId)
        {
            // Gives one option item per tree option, in the same order; an empty option list
            // yields an empty list.
            return options.Select(x=>ConvertOption(x,id, parentId)).ToList();
        }

        IOptionItem ConvertOption(ITreeNodeOption option, string itemId, string itemContextId)
        {
            // Follows the same first-match rule as GenerateUrl: the result is null only when no
            // converters are registered, and otherwise it is the winning or last converter's out
            // value.
            IOptionItem item = null;
            foreach (var converter in _optionConverters)
            {
                if(converter.TryConvert(option, itemId, itemContextId, out item))
                {
                    break;
                }
            }
            return item;
        }
    }
}
