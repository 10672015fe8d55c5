/*
 * Builds a NodeItem by copying a tree node's fields, then fills its URL and options through the
 * ordered converter lists given at construction. For both the URL and each option, converters are
 * tried in list order and the first to report success wins.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Tree;

namespace ZenvaLix.Web.Api.Services.Nodes.Impl
{
	internal class TreeNodeContentToTreeNodeConverter : ITreeNodeContentToTreeNodeConverter
	{
		private readonly List<ITreeNodeTypeToUrlConverter> _urlConverters;
		private readonly List<ITreeNodeOptionToOptionItemConverter> _optionConverters;

		public TreeNodeContentToTreeNodeConverter(List<ITreeNodeTypeToUrlConverter> urlConverters,
													List<ITreeNodeOptionToOptionItemConverter> optionConverters)
		{
			_urlConverters = urlConverters;
			_optionConverters = optionConverters;
		}

		public NodeItem Convert(ITreeNodeContent node)
		{
			var nodeItem = new NodeItem()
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
							};

			return nodeItem;
		}

		

		/// <summary>
		/// url holds whatever the last converter called wrote to it. If that is null or empty, as
		/// with no converters at all, node.Action is used instead.
		/// </summary>
		private string GenerateUrl(ITreeNodeContent node)
		{
			string url = string.Empty;

			foreach (var urlConverter in _urlConverters)
			{
				if (urlConverter.TryConvert(node, out url))
				{
					break;
				}
			}

			if (string.IsNullOrEmpty(url))
			{
				url = node.Action;
			}

			return url;
		}

		private List<IOptionItem> ConvertOptions(IEnumerable<ITreeNodeOption> options, string id, string parentId)
		{
			return options.Select(x => ConvertOption(x, id, parentId)).ToList();
		}

		/// <summary>
		/// If no converter accepts the option, the result is whatever the last one wrote. With an
		/// empty list it is null, so the options list then holds nulls.
		/// </summary>
		private IOptionItem ConvertOption(ITreeNodeOption option, string itemId, string itemContextId)
		{
			IOptionItem optionItem = null;

			foreach (var optionConverter in _optionConverters)
			{
				if(optionConverter.TryConvert(option, itemId, itemContextId, out optionItem))
				{
					break;
				}
			}

			return optionItem;
		}
	}
}
