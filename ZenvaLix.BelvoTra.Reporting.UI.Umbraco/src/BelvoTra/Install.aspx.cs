/*
 * Handles the install callback in one request. It reads hostname, account-key and retailer-key
 * from the query string and builds this site's data-load handler URL. It stores all four through
 * InstallConfigHelper, then redirects to the remote installation-success URL with the same values
 * attached. A parameter missing from the query string arrives as null and is passed on as null.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using ZenvaLix.BelvoTra.Reporting.Helpers;

namespace ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.BelvoTra
{
    public partial class Install : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            var helper = new InstallConfigHelper();
            var belvoTraUrl = retrieveBelvotraUrlFromQueryString();
            var accountKey = retrieveAccountKeyFromQueryString();
            var retailerKey = retrieveRetailerKeyFromQueryString();
            var dataLoadUrl = GetBelvoTraDataLoadUrl();
            // Settings are saved before the redirect, because Response.Redirect ends the current
            // response and nothing after it would run.
            helper.InstallBelvoTraConfigSettings(belvoTraUrl, accountKey, retailerKey, dataLoadUrl);
            redirectToInstallationSuccess(belvoTraUrl, accountKey, retailerKey);
        }

        private static string GetBelvoTraDataLoadUrl()
        {
            var currentHostRoot = UrlHelper.GetCurrentHostRoot();
            // This path is built a second time in AddAccountInfoAndCallbackParamsToUrl, so the two
            // must be changed together.
            return currentHostRoot + "/umbraco/zenvalix/belvotra/senddatatobelvotra.ashx";
        }

        private string retrieveAccountKeyFromQueryString()
        {
            return retrieveKeyFromQueryString("account-key");
        }

        private string retrieveRetailerKeyFromQueryString()
        {
            return retrieveKeyFromQueryString("retailer-key");
        }
        
        private string retrieveBelvotraUrlFromQueryString()
        {
            return retrieveKeyFromQueryString("hostname");
        }

        private string retrieveKeyFromQueryString(string key)
        {
            // NameValueCollection returns null for an absent key.
            return Request.QueryString[key];
        }

        private void redirectToInstallationSuccess(string belvoTraUrl, string accountKey, string retailerKey)
        {
            var returnUrl = AddAccountInfoAndCallbackParamsToUrl(Constants.Urls.Remote.InstallationSuccess, belvoTraUrl, accountKey, retailerKey);
            Response.Redirect(returnUrl);
        }

        /// <summary>
        /// Outgoing names differ from the incoming ones, for example account-key becomes
        /// accountkey, and the result is url, then "?", then whatever
        /// UrlHelper.CreateQueryStringParams produces.
        /// </summary>
        public static string AddAccountInfoAndCallbackParamsToUrl(string url, string belvoTraUrl, string accountKey, string retailerKey)
        {
            var currentHostRoot = UrlHelper.GetCurrentHostRoot();
            var dataLoadUrl = currentHostRoot + "/umbraco/zenvalix/belvotra/senddatatobelvotra.ashx";
            var querystringParams = new Dictionary<string, string>
                                        {
                                            { "accountkey", accountKey },
                                            { "retailerkey", retailerKey },
                                            { "dataloadurl", dataLoadUrl },
                                            {"belvotraurl", belvoTraUrl}
                                        };
            return url + "?" + UrlHelper.CreateQueryStringParams(querystringParams);
        }
    }
}
