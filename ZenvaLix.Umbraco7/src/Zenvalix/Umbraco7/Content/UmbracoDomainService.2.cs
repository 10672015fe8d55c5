/*
 * Exposes Umbraco's legacy domain records as ZenvaLix Domain objects, each with an id, a name and
 * a culture taken from its language. The full domain list is loaded once into a static field
 * shared by every instance, and GetDomains and GetCurrentDomain read from that cache. Lookups by
 * id or by name go to Umbraco on every call. GetCurrentDomain picks the cached domain that best
 * matches the current HTTP request.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using ZenvaLix.Content;

namespace ZenvaLix.Umbraco7.Content
{
    public class UmbracoDomainService :IDomainService
    {
        /// <summary>
        /// Static, so every instance of this class shares the cached list. No code here clears it,
        /// so it keeps the first list it loaded.
        /// </summary>
        private static IList<umbraco.cms.businesslogic.web.Domain> _umbracoDomains = null;

        protected virtual IEnumerable<umbraco.cms.businesslogic.web.Domain> UmbracoDomains
        {
            get
            {
                if (_umbracoDomains == null)
                {
                    _umbracoDomains = GetUmbracoDomains();
                }

                return _umbracoDomains;
            }
        }

        protected virtual IList<umbraco.cms.businesslogic.web.Domain> GetUmbracoDomains()
        {
            return umbraco.cms.businesslogic.web.Domain.GetDomains().ToList();
        }

        public virtual IEnumerable<Domain> GetDomains()
        {
            // The Select is lazy, so each enumeration builds new Domain objects from the cached
            // list.
            return UmbracoDomains.Select(CreateDomain);
        }

        public virtual Domain GetDomain(int domainId)
        {
            // Unlike the lookup by name, this does no existence check before building the domain.
            var umbracoDomain = GetUmbracoDomainInstance(domainId);
            return CreateDomain(umbracoDomain);
        }

        public virtual Domain GetDomain(string domainName)
        {
            var umbracoDomain = GetUmbracoDomainInstance(domainName);
            
            if (umbracoDomain == null) return null;

            return CreateDomain(umbracoDomain);
        }

        public virtual Domain GetCurrentDomain()
        {
            // UriBuilder takes the host out of names that include a path, so "host/en" has host
            // "host". Sorting from shortest to longest name sets up the search below.
            var matchingDomains = GetDomains().Where(x => 
                !x.DomainName.Contains('*') && // Exclude domains with wildcard in them
                new UriBuilder(x.DomainName).Host == HttpContext.Current.Request.Url.Host) // Make sure only domains on the current host are included
                                              .OrderBy(x => x.DomainName.Length)
                                              .ToList();

            // Walking from the end tries the longest, most specific name first. With the
            // candidates "host" and "host/en" and a request under "/en", "host/en" wins.
            for (var i = matchingDomains.Count - 1; i >= 0; i--)
            {
                var domain = matchingDomains[i];
                if (HttpContext.Current.Request.Url.AbsoluteUri.Contains(domain.DomainName))
                {
                    return domain;
                }
            }

            // When no name appears in the request URL, the shortest host match is returned, or
            // null if nothing matched.
            return matchingDomains.FirstOrDefault();

        }

        protected virtual Domain CreateDomain(umbraco.cms.businesslogic.web.Domain domain)
        {
            // The culture comes from the domain language's CultureAlias, and an alias that
            // CultureInfo does not recognise throws.
            return new Domain(domain.Id.ToString(), domain.Name, new CultureInfo(domain.Language.CultureAlias));
        }

        protected virtual umbraco.cms.businesslogic.web.Domain GetUmbracoDomainInstance(int id)
        {
            return new umbraco.cms.businesslogic.web.Domain(id);
        }
        
        protected virtual umbraco.cms.businesslogic.web.Domain GetUmbracoDomainInstance(string domainName)
        {
            // Umbraco's implementation of GetDomain doesn't currently handle the case where the domain doesn't exist
            // (CCE because of Umbraco's implementation of DomainDto), so we check if the domain exists first
            if (!umbraco.cms.businesslogic.web.Domain.Exists(domainName)) return null;
            
            return new umbraco.cms.businesslogic.web.Domain(domainName);
        }
    }
}
