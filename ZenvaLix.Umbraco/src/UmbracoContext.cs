/*
 * Reads the current request's host and whether the code runs inside Umbraco.
 */
using System;
using System.Configuration;
using umbraco;
using System.Web;

namespace ZenvaLix.Umbraco {
  public class UmbracoContext {
    public static string HostHeader {
      get {
        return HttpContext.Current.Request.Url.Host;
      }
    }

    internal static bool InUmbracoContext {
      get {
        string value = ConfigurationManager.AppSettings["inUmbracoContext"];
        bool result;
        // A missing or unparseable setting, such as "yes", counts as true.
        if (!Boolean.TryParse(value, out result))
          return true;

        return result;
      }
    }
  }
}
