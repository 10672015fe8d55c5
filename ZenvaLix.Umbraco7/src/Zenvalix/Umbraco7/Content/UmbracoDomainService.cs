/*
 * Exposes Umbraco's configured hostnames as platform Domain objects and picks the one that matches
 * the current HTTP request. The full list is read once through GetUmbracoDomains and cached in a
 * static field, so every instance shares it and it is not re-read afterwards. Lookups by id or by
 * name go to Umbraco directly and skip the cache. CreateDomain builds each result from the domain
 * id as a string, its name, and a culture made from its language's culture alias.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using ZenvaLix.Content;
using umbraco.cms.businesslogic.web;
using Domain = umbraco.cms.businesslogic.web.Domain;

namespace ZenvaLix.Umbraco7.Content
{
    public class UmbracoDomainService : IDomainService
    {
        /// <summary>
        /// Because the field is static, the cache lives for the whole process and is filled by
        /// whichever instance first reads UmbracoDomains.
        /// </summary>
        private static IList<Domain> _umbracoDomains;

        protected virtual IEnumerable<Domain> UmbracoDomains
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

        protected virtual IList<Domain> GetUmbracoDomains()
        {
            return Domain.GetDomains().ToList();
        }

        public virtual IEnumerable<ZenvaLix.Content.Domain> GetDomains()
        {
            return UmbracoDomains
                .Select(CreateDomain);
        }

        public virtual ZenvaLix.Content.Domain GetDomain(int domainId)
        {
            var umbracoDomain = GetUmbracoDomainInstance(domainId);
            return CreateDomain(umbracoDomain);
        }

        public virtual ZenvaLix.Content.Domain GetDomain(string domainName)
        {
            var umbracoDomain = GetUmbracoDomainInstance(domainName);
            if (umbracoDomain == null)
                return null;
            return CreateDomain(umbracoDomain);
        }

        public virtual ZenvaLix.Content.Domain GetCurrentDomain()
        {
            // Wildcard entries are dropped. Domains whose host equals the request host are kept
            // and sorted with the shortest name first.
            var result = GetDomains()
              .Where(x => !x.DomainName.Contains('*') && new UriBuilder(x.DomainName).Host == HttpContext.Current.Request.Url.Host)
              .OrderBy(x => x.DomainName.Length)
              .ToList();

            for (int i = result.Count - 1; i >= 0; i--)
            {
                var domain = result[i];
                if (HttpContext.Current.Request.Url.AbsoluteUri.Contains(domain.DomainName))
                {
                    return domain;
                }
            }
            // If no name appears inside the absolute URI, the shortest host match is used. The
            // result is null when no host matched.
            return result.FirstOrDefault();
        }

        protected virtual ZenvaLix.Content.Domain CreateDomain(umbraco.cms.businesslogic.web.Domain domain)
        {
            return new ZenvaLix.Content.Domain(domain.Id.ToString(),
                domain.Name,
                new CultureInfo(domain.Language.CultureAlias));
        }

        protected virtual umbraco.cms.businesslogic.web.Domain GetUmbracoDomainInstance(int id)
        {
            return new umbraco.cms.businesslogic.web.Domain(id);
        }

        protected virtual umbraco.cms.businesslogic.web.Domain GetUmbracoDomainInstance(string domainName)
        {
            if (!Domain.Exists(domainName))
                return null;

            return new Domain(domainName);
        }
    }
}
