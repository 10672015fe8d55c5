// Stand-in for the Umbraco 4/6 host's back-office page base (umbraco.BasePages.BasePage; a CMS host, not rebuilt): the
// check that a back-office user is signed in on the request.
using System;

namespace umbraco.BasePages
{
    public partial class BasePage
    {
        /// <summary>Throws when no back-office user is signed in on the request.</summary>
        public void ensureContext()
        {
            if (CurrentUser == null)
            {
                throw new InvalidOperationException("No back-office user is signed in");
            }
        }
    }
}
