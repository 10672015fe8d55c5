// Stand-in for Umbraco 7's Umbraco.Core.Security.UmbracoBackOfficeIdentity (a CMS host, not rebuilt): the identity
// of a back-office user, named from the forms ticket of the back-office cookie.
using System;
using System.Security.Claims;
using System.Web.Security;

namespace Umbraco.Core.Security
{
    public partial class UmbracoBackOfficeIdentity : ClaimsIdentity
    {
        public UmbracoBackOfficeIdentity(FormsAuthenticationTicket ticket)
            : base(new[] { NameClaim(ticket) }, "UmbracoBackOffice")
        {
        }

        private static Claim NameClaim(FormsAuthenticationTicket ticket)
        {
            // No ticket (a cookie that did not decrypt to one) is an argument error, as callers expect.
            if (ticket == null)
            {
                throw new ArgumentNullException("ticket");
            }
            return new Claim(ClaimTypes.Name, ticket.Name ?? string.Empty);
        }
    }
}
