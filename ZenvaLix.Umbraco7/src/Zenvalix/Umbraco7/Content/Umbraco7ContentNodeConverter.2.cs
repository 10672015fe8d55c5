/*
 * Turns a tree node into a NodeItem for display. When the node's ItemId resolves to a stored
 * Umbraco content item, it uses that item's id, name, icon and children, and falls back to the
 * node's own values when it does not. The URL comes from the injected IContentService, keyed by
 * the resolved item's id, and stays empty when nothing was found.
 */
using System;
using System.Linq;
using Umbraco.Core;
using Umbraco.Core.Models;
using ZenvaLix.Content;
using ZenvaLix.Tree;
using ZenvaLix.Web;
using ZenvaLix.Web.Models;

namespace ZenvaLix.Umbraco7.Content
{
    public class Umbraco7ContentNodeConverter : ITreeNodeContentToTreeNodeConverter
    {
        private readonly IContentService _contentService;

        public Umbraco7ContentNodeConverter(IContentService contentService)
        {
            _contentService = contentService;
        }

        public NodeItem Convert(ITreeNodeContent node)
        {
            // ItemId must be numeric text, because Convert.ToInt32 throws FormatException on
            // anything else.
            var content = ApplicationContext.Current.Services.ContentService
                                                      .GetById(System.Convert.ToInt32(node.ItemId));

            return new NodeItem
            {
                Id = content == null ? node.ItemId : content.Id.ToString(),
                Name = content == null ? node.Name : content.Name,
                NodeType = node.NodeType == "root" ? "root" : "content",
                Icon = content == null ? node.Icon : content.ContentType.Icon,
                HasChildren = content == null ? node.HasChildren : content.Children().Any(),
                AutoLoad = node.AutoLoad,
                DimNode = false,
                Url = content == null ? string.Empty : _contentService.GetContent(content.Id.ToString()).Url
            };
        }
    }
}
