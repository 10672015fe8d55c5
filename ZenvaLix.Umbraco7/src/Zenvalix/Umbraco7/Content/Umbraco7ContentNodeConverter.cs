/*
 * Builds a tree NodeItem from a tree node, preferring the CMS page with the same numeric id and
 * falling back to the node's own fields when no such page exists. The injected content service is
 * used only to look up the page URL.
 */
using System.Linq;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Web;
using ZenvaLix.Web.Models;
using Umbraco.Core;
using Umbraco.Core.Models;
using ZenvaLix.Content;
using ZenvaLix.Tree;
using umbraco.BusinessLogic;

namespace ZenvaLix.Umbraco7.Content
{
  public class Umbraco7ContentNodeConverter : ITreeNodeContentToTreeNodeConverter
  {
    /// <summary>
    /// Looked up with the page id as a string, and only when a page was found.
    /// </summary>
    private readonly IContentService _contentService;
    /// <summary>
    /// Set by property rather than the constructor, and read only in the fallback case to localize
    /// the node's icon.
    /// </summary>
    [Mandatory]
    public IResourceManager ResourceManager { get; set; }

    public Umbraco7ContentNodeConverter(IContentService contentService) {
      _contentService = contentService;
    }

    /// <summary>
    /// Throws if ItemId is not numeric. When no page exists, the node's own fields are used instead
    /// of CMS data.
    /// </summary>
    public NodeItem Convert(ITreeNodeContent node)
    {
      // ItemId must be numeric text; for example "abc" makes the conversion throw.
      var umbracoContent = ApplicationContext.Current.Services.ContentService.GetById(System.Convert.ToInt32(node.ItemId));

      // Any node type other than "root" becomes "content", and Url stays empty when no page
      // exists.
      return new NodeItem
      {
        Id = umbracoContent == null ? node.ItemId : umbracoContent.Id.ToString(),
        Name = umbracoContent == null ? node.Name : umbracoContent.Name,
        NodeType = node.NodeType == "root" ? "root" : "content",
        Icon = umbracoContent == null ? ResourceManager.GetLocalizedIcon(node.Icon) : umbracoContent.ContentType.Icon,
        HasChildren = umbracoContent == null ? node.HasChildren : umbracoContent.Children().Any(),
        ChildrenCount = umbracoContent == null ? node.ChildrenCount : umbracoContent.Children().Count(),
        AutoLoad = node.AutoLoad,
        DimNode = false,
        Url = umbracoContent == null ? string.Empty : _contentService.GetContent(umbracoContent.Id.ToString()).Url
      };
    }
  }
}
