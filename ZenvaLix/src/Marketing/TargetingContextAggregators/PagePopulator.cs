/*
 * Copies the current page's id, full path and last path segment from the HTTP request items into
 * the targeting context. It leaves the context unchanged when either item is missing.
 */
using System.Web;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Marketing.TargetingContextAggregators {
  public class PagePopulator : ITargetingContextPopulator {
    public TargetingContext Populate(TargetingContext targetingContext) {
      if (HttpContext.Current.Items["pageID"] == null || HttpContext.Current.Items["UmbPage"] == null) {
        return targetingContext;
      }
      
      int pageId;
      // An id that does not parse leaves pageId at 0.
      int.TryParse(HttpContext.Current.Items["pageID"].ToString(), out pageId);

      var path = HttpContext.Current.Items["UmbPage"].ToString();
      var paths = path.Split('/');
      // Example: "/shop/shoes" gives the name "shoes".
      var name = paths[paths.Length - 1];

      targetingContext.ContentPage = new ContentPage {Id = pageId, Path = path, Name = name};

      return targetingContext;
   }
  }
}
