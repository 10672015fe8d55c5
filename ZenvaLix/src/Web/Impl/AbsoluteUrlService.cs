/*
 * Turns a relative path or a URL template into an absolute URL for the current HTTP request.
 * GetAbsoluteUrl puts a root template in front of relative input, then fills the {protocol},
 * {domain}, {port} and {language} markers. The root template comes from the constructor's port and
 * language flags. Protocol, domain and port come from HttpContext.Current, so a call outside a
 * request cannot get them, and the language comes from the localization context. Each step is a
 * protected virtual method, so a subclass can replace one part alone.
 */
using System;
using System.Web;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Web.Impl
{
    public class AbsoluteUrlService : IAbsoluteUrlService
    {
        private readonly bool _includeLanguage;
        private readonly bool _includePort;
        private readonly ILocalizationContext _localizationContext;

        public AbsoluteUrlService(bool includeLanguage, bool includePort, ILocalizationContext localizationContext)
        {
            _includeLanguage = includeLanguage;
            _includePort = includePort;
            _localizationContext = localizationContext;
        }

        public virtual string GetAbsoluteUrl(string relativeOrUrlWithMarkers)
        {
            string url = relativeOrUrlWithMarkers;

            // Any input without "://" counts as relative. For example "/basket", with the port
            // flag off and the language flag on, becomes
            // "{protocol}://{domain}/{language}/basket".
            if (UrlIsRelativeUrl(relativeOrUrlWithMarkers))
            {
                url = Concat(GetDefaultRootUrlFormat(), url);
            }

            return url
                .Replace("{protocol}", GetProtocol())
                .Replace("{domain}", GetDomain())
                .Replace("{port}", GetPort().ToString())
                .Replace("{language}", GetLanguage());
        }

        protected virtual bool UrlIsRelativeUrl(string relativeOrUrlWithMarkers)
        {
            return !relativeOrUrlWithMarkers.Contains("://");
        }

        protected virtual int GetPort()
        {
            return HttpContext.Current.Request.Url.Port;
        }

        /// <summary>
        /// Joins the two parts with one slash: "a/" plus "/b" drops a slash, "a" plus "b" adds one,
        /// and the mixed cases are joined as they are.
        /// </summary>
        protected virtual string Concat(string defaultRootUrl, string workingUrl)
        {
            if (defaultRootUrl.EndsWith("/") && workingUrl.StartsWith("/"))
            {
                return defaultRootUrl.TrimEnd(new[] { '/' }) + workingUrl;
            }

            if (!defaultRootUrl.EndsWith("/") && !workingUrl.StartsWith("/"))
            {
                return "{0}/{1}".FormatWith(defaultRootUrl, workingUrl);
            }

            return defaultRootUrl + workingUrl;
        }

        protected virtual string GetLanguage()
        {
            // The culture code is lower-cased, so "en-US" becomes "en-us" in the URL.
            return _localizationContext.CurrentCultureCode.ToLower();
        }

        protected virtual string GetDomain()
        {
            return HttpContext.Current.Request.Url.Host;
        }

        protected virtual string GetProtocol()
        {
            return HttpContext.Current.Request.Url.Scheme;
        }

        /// <summary>
        /// The template is built in a fixed order: protocol and domain, then ":{port}" if enabled,
        /// then "/{language}" if enabled.
        /// </summary>
        protected virtual string GetDefaultRootUrlFormat()
        {
            string defaultRootUrl = "{protocol}://{domain}";

            if (_includePort)
            {
                defaultRootUrl += ":{port}";
            }

            if (_includeLanguage)
            {
                defaultRootUrl += "/{language}";
            }

            return defaultRootUrl;
        }
    }
}
