/*
 * Returns a new URL resolver on each access, the Umbraco one only inside Umbraco.
 */
using umbraco;

namespace ZenvaLix.Umbraco {
  public class UmbracoUrlFactory {
    public static IUmbracoUrl Instance {
      get {
        if (UmbracoContext.InUmbracoContext)
          return new UmbracoUrl();
        else
          return new StandaloneUrl();
      }
    }
  }
}
