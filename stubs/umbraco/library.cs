// Stand-in for Umbraco 7's umbraco.library (a CMS host, not rebuilt): the friendly URL of a content node, made
// from the names of the node and its ancestors in the content service ("/shop/products/"); "#" for a node the
// content service does not hold.
using System.Collections.Generic;
using Umbraco.Core;

namespace umbraco
{
    public class library
    {
        public static string NiceUrl(int nodeId)
        {
            var contentService = ApplicationContext.Current.Services.ContentService;
            var segments = new List<string>();
            for (var content = contentService.GetById(nodeId); content != null; content = contentService.GetById(content.ParentId))
            {
                segments.Insert(0, content.Name.ToLowerInvariant().Replace(' ', '-'));
            }
            return segments.Count == 0 ? "#" : "/" + string.Join("/", segments) + "/";
        }
    }
}
