/*
 * Bundles a domain's id, name and culture, all three supplied together through the constructor.
 */
using System.Globalization;

namespace ZenvaLix.Content 
{
    public class UmbracoDomain
    {
        public int DomainId { get; private set; }
        /// <summary>
        /// The only publicly settable property; the id and culture stay fixed after construction.
        /// </summary>
        public string DomainName { get; set; }
        public CultureInfo Culture { get; private set; }

        public UmbracoDomain(int domainId, string domainName, CultureInfo culture)
        {
            DomainId = domainId;
            DomainName = domainName;
            Culture = culture;
        }
    }
}
