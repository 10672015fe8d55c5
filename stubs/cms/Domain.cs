// Stand-in for Umbraco 7's umbraco.cms.businesslogic.web.Domain (a CMS host, not rebuilt): the host names assigned
// to content nodes with their language, held in memory. A host has none after install.
using System;
using System.Collections.Generic;
using System.Linq;

namespace umbraco.cms.businesslogic.web
{
    public class Domain
    {
        /// <summary>
        /// Nothing here adds to this list, so GetDomains is always empty, Exists is false and both
        /// constructors throw; Umbraco reads stored domains from its database.
        /// </summary>
        private static readonly List<Domain> _domains = new List<Domain>();

        public Domain(int id)
            : this(Find(x => x.Id == id, id.ToString()))
        {
        }

        public Domain(string domainName)
            : this(Find(x => string.Equals(x.Name, domainName, StringComparison.OrdinalIgnoreCase), domainName))
        {
        }

        private Domain(Domain stored)
        {
            Id = stored.Id;
            Name = stored.Name;
            Language = stored.Language;
        }

        public int Id { get; private set; }

        public string Name { get; private set; }

        public language.Language Language { get; private set; }

        public static Domain[] GetDomains()
        {
            return _domains.Select(x => new Domain(x)).ToArray();
        }

        public static bool Exists(string domainName)
        {
            return _domains.Any(x => string.Equals(x.Name, domainName, StringComparison.OrdinalIgnoreCase));
        }

        private static Domain Find(Func<Domain, bool> match, string key)
        {
            var stored = _domains.FirstOrDefault(match);
            if (stored == null)
            {
                throw new ArgumentException("No domain '" + key + "'");
            }
            return stored;
        }
    }
}
