/*
 * Adds a single products entry under the tree root, named in the current user's culture and
 * linking to the products page of the Vue app.
 */
using System.Collections.Generic;
using System.Globalization;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;

namespace ZenvaLix.Tree.Impl.Providers
{
  public class ProductsSectionProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
  {
    [Mandatory]
    public IUserService UserService { get; set; }

    public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
    {
      CultureInfo userCulture = UserService.GetCurrentUserCulture();

      // nodeType and id are not used; every call returns this one node, marked as having no
      // children.
      return new List<ITreeNodeContent>
      {
        new TreeNodeContent("CatalogFoundation", -7)
        {
          Name = GetLocalizedResourceText("menu_products_root", userCulture),
          Icon = "settings-products",
          Action = "/Vue/catalogs.html#/products",
          HasChildren = false
        }
      };
    }

    public bool Supports(string nodeType)
    {
      // This is an exact, case-sensitive match, unlike the catalog providers, which lower the type
      // before comparing.
      return nodeType == "root";
    }
  }
}
