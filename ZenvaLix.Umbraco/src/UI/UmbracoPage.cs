/*
 * Declares an empty class with no members or base type.
 */
using umbraco.BasePages;


namespace ZenvaLix.Umbraco.UI {
  public class UmbracoPage {
  }
}
