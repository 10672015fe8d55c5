// Stand-in for Umbraco 7's UmbracoBackOfficeIdentity (a CMS host, not rebuilt): the id of the back-office user the
// identity names.
using umbraco.BusinessLogic;

namespace Umbraco.Core.Security
{
    public partial class UmbracoBackOfficeIdentity
    {
        public object Id
        {
            get { return new User(Name).Id; }
        }
    }
}
