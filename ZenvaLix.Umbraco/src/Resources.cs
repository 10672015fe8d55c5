/*
 * Groups back-office icon paths as constants, reached as Resources.Images.Menu.Save and so on; the
 * nested structs only act as namespaces for the constants.
 */
namespace ZenvaLix.Umbraco {
  public class Resources {
    public struct Images {
      public struct Menu {
        public const string Save = "/umbraco/images/editor/save.gif";
        public const string Delete = "/umbraco/LiveEditing/Modules/DeleteModule/delete.png";
        public const string Currency = "/umbraco/zenvalix/images/price.png";
        public const string Properties = "/umbraco/images/editor/propertiesnew.gif";
        public const string AddText = "/umbraco/images/umbraco/textfield_add.png";
        public const string Create = "/umbraco/LiveEditing/Modules/CreateModule/create.png";
      }
    }
  }
}
