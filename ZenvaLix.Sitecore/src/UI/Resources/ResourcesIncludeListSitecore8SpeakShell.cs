/*
 * Adds the ZenvaLix Speak stylesheet to Sitecore 8 shell pages, with GetControl handing back this
 * list itself as the control.
 */
using ClientDependency.Core;

namespace ZenvaLix.Sitecore.UI.Resources
{
  /// <summary>
  /// Priority 20 sets this stylesheet's place among the other ClientDependency includes; the
  /// non-shell Speak list gives no priority.
  /// </summary>
  [ClientDependency(ClientDependencyType.Css, "css/Speak/zenvalix-speak.css", "ZenvaLix", Priority = 20)]
  public class ResourcesIncludeListSitecore8SpeakShell: ResourcesIncludeListSitecore8Shell, ZenvaLix.Presentation.UI.Resources.IResourcesIncludeList {
    public override System.Web.UI.Control GetControl() {
      return this;
    }
  }
}
