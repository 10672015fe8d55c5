/*
 * Resolves "content" nodes by looking up each id in the content service, one call per id, and
 * mapping each result to a node with the content's own id, name and icon. The ids stay strings,
 * and the results follow the input order.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Content;

namespace ZenvaLix.Tree.Impl.Providers
{
    public class ContentTreeNodesListProvider : ITreeNodesListProvider
    {
        private readonly IContentService _contentService;

        public ContentTreeNodesListProvider(IContentService contentService)
        {
            _contentService = contentService;
        }

        public bool Supports(string nodeType)
        {
            // Only the input is lowercased, and the literal is already lowercase, so any casing of
            // "content" matches.
            return nodeType.ToLower() == "content";
        }

        public IList<ITreeNodeContent> GetNodes(string nodeType, IList<string> nodeIds)
        {
            // Each lookup result goes straight to ConvertToNodeContent, which reads its properties
            // without a null check.
            return nodeIds.Select(contentId => _contentService.GetContent(contentId))
                      .Select(x => ConvertToNodeContent(x)).ToList();
        }

        private ITreeNodeContent ConvertToNodeContent(Content.Content content)
        {
            return new TreeNodeContent("content", content.Id)
            {
                Name = content.Name,
                Icon = content.Icon
            };
        }
    }
}
