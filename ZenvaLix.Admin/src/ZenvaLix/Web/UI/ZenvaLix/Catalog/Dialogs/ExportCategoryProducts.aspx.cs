/*
 * Handles a dialog page: on the first request it loads the category identified by the query-string
 * id, and postbacks return at once. Its two service properties resolve a new instance from the
 * object factory on each access.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Pages;
using static ZenvaLix.Presentation.Web.QueryString;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.Web.UI.ZenvaLix.Catalog.Dialogs
{
    public class ExportCategoryProducts : System.Web.UI.Page
    {
        private IJavaScriptFactory JavaScriptFactory
        {
            get { return ObjectFactory.Instance.Resolve<IJavaScriptFactory>(); }
        }

        private ISecurityService SecurityService
        {
            get { return ObjectFactory.Instance.Resolve<ISecurityService>(); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
            {
                return;
            }

            Build();
        }

        private void Build()
        {
            Category category = Category.Get(Common.Id);
        }
    }
}
