// Stand-in for Umbraco 8's Umbraco.Core.Security.UmbracoBackOfficeIdentity (a CMS host, not rebuilt): the identity of
// a signed-in back-office user, named from the forms ticket of the back-office cookie.
using System;
using System.Security.Claims;
using System.Web.Security;

namespace Umbraco.Core.Security
{
    public class UmbracoBackOfficeIdentity : ClaimsIdentity
    {
        public UmbracoBackOfficeIdentity(FormsAuthenticationTicket ticket)
            : base(new[] { new Claim(ClaimTypes.Name, ticket.Name) }, "UmbracoBackOffice")
        {
        }
    }
}
