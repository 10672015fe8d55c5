/*
 * Resolves page URLs by Umbraco node id, or by page name through a cached name-to-id dictionary
 * filled by the callback passed to the cache base.
 */
using System.Collections.Generic;
using umbraco;
using ZenvaLix.Infrastructure.Caching;

namespace ZenvaLix.Umbraco {
  public partial class UmbracoUrl : CommerceCache<Dictionary<string, int>>, IUmbracoUrl {
    public string GetUrl(int pageId) {
      return GetUrl(pageId, false);
    }

    public string GetUrl(int pageId, bool includeFullPath) {
      if (includeFullPath)
        return library.NiceUrlFullPath(pageId);
      else
        return library.NiceUrl(pageId);
    }

    public string GetUrl(string pageName) {
      return GetUrl(pageName, false);    
    }

    public string GetUrl(string pageName, bool includeFullPath) {
      Dictionary<string, int> pages = GetCacheValue();
      // A name absent from the dictionary makes the indexer throw KeyNotFoundException.
      return GetUrl(pages[pageName], includeFullPath);    
    }

    public UmbracoUrl() : base(new InitializeCacheCallBack(GetPagesCallback)) {
    }

  }
}
