/*
 * Builds a BelvoTra request URL from the current web request. It adds the account and retailer
 * keys from app settings and a callback to the install page on the current host. It also adds the
 * current catalog group name and the name and email of the user with id 0.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using umbraco.BusinessLogic;

namespace ZenvaLix.BelvoTra.Reporting.Helpers
{
   public class UrlHelper
    {
        public static string AddAccountInfoAndCallbackParamsToUrl(string url)
        {
            var accountKey = System.Configuration.ConfigurationManager.AppSettings["BelvoTra.ApiKey.Account"];
            var retailerKey = System.Configuration.ConfigurationManager.AppSettings["BelvoTra.ApiKey.Retailer"];
            var user = new User(0);
            string currentCatGroup = ZenvaLix.Runtime.SiteContext.Current.CatalogContext.CurrentCatalogGroup.Name;
            var currentHost = GetCurrentHostRoot();
            // The callback uses scheme, host and port only, so a virtual path is dropped.
            var callback = currentHost + "/umbraco/zenvalix/belvotra/install.aspx";
            var list = new Dictionary<string, string> {
                {"accountkey", accountKey},
                {"retailerkey" , retailerKey},
                {"callback" , callback},
                {"store", currentCatGroup },
                { "name" ,user.Name},
                 { "email" , user.Email},
            };
            // Joins with "?", so the given url is expected to have no query string.
            return url + "?" + CreateQueryStringParams(list);
        }

        public static string GetCurrentHostRoot()
        {
            var current = HttpContext.Current.Request.Url;
            // Authority holds the host, plus the port only when it is not the scheme's default.
            return current.Scheme + "://" + current.Authority;
        }

        public static string CreateQueryStringParams(Dictionary<string, string> parameters)
        {
            // Each pair becomes key=value&. Only the value is URL-encoded, and spaces become "+".
            var queryString = parameters.Aggregate(string.Empty, (a, b) => a + b.Key + "=" + (HttpContext.Current.Server.UrlEncode(b.Value)) + "&");
            // Drops the trailing "&", so at least one pair is expected.
            return queryString.Substring(0, queryString.Length-1);
        }


    }

}
