/*
 * Declares domain lookups: all domains, one domain by name, and the current domain.
 */
using System.Collections.Generic;

namespace ZenvaLix.Content
{
    public interface IDomainService
    {
        IEnumerable<Domain> GetDomains();
        Domain GetDomain(string domainName);
        Domain GetCurrentDomain();
    }
}
