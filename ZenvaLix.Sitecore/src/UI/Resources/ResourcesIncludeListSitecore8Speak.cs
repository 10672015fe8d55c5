using ClientDependency.Core;

namespace ZenvaLix.Sitecore.UI.Resources
{
  /// <summary>
  /// Adds the shared Speak stylesheet from the ZenvaLix path to every page using this list.
  /// </summary>
  [ClientDependency(ClientDependencyType.Css, "css/Speak/zenvalix-speak.css", "ZenvaLix")]
  public class ResourcesIncludeListSitecore8Speak: ResourcesIncludeListSitecore8, ZenvaLix.Presentation.UI.Resources.IResourcesIncludeList {
    /// <summary>
    /// Returns the list itself so the page renders its includes.
    /// </summary>
    public override System.Web.UI.Control GetControl() {
      return this;
    }
  }
}
