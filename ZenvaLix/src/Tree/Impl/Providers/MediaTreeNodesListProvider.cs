/*
 * Maps image ids to "Image" tree nodes. Each id goes to the image service, and the returned
 * content supplies the node's id, name and icon.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Content;

namespace ZenvaLix.Tree.Impl.Providers
{
    /// <summary>
    /// Resolves image ids one at a time; the type match is case-sensitive and must be exactly
    /// "Image".
    /// </summary>
    public class MediaTreeNodesListProvider : ITreeNodesListProvider
    {
        private readonly IImageService _imageService;
        
        public MediaTreeNodesListProvider(IImageService imageService)
        {
            _imageService = imageService;
        }

        public bool Supports(string nodeType)
        {
	        return nodeType == "Image";
        }

        public IList<ITreeNodeContent> GetNodes(string nodeType, IList<string> nodeIds)
        {
	        // The output keeps the input's order and length, one node per id, so duplicate ids
	        // give duplicate nodes.
	        return nodeIds.Select(contentId => _imageService.GetImage(contentId))
		        .Select(x => ConvertToNodeContent(x)).ToList();
        }

        private ITreeNodeContent ConvertToNodeContent(Content.Content content)
        {
	        // The type written here is the same string Supports checks, including the capital I.
	        return new TreeNodeContent("Image", content.Id)
	        {
		        Name = content.Name,
		        Icon = content.Icon
	        };
        }
    }
}
