/*
 * Audit tab of the order editor: it gives the repeater the order's status audit entries and adds a
 * menu button that opens the add-message page. Entries added there show up here when that page
 * reloads the editor on this tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PelbeRen.UI;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Presentation.Views.Orders;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Domain;
using ZenvaLix.EntitiesV2;
using umbraco.uicontrols;
using ZenvaLix.Contracts.Reporting;
using ZenvaLix.Presentation.Reporting;
using ZenvaLix.Umbraco.Security;
using ZenvaLix.Umbraco.UI;
using ZenvaLix.Pipelines;

namespace PelbeRen.Umbraco.ZenvaLix.Orders
{
    public class EditOrderAudit : ViewEnabledControl<IEditOrderView>, IHasTabPage
    {
        protected Repeater Repeater1;

        /// <summary>
        /// Builds a new list from the view's current order on every access.
        /// </summary>
        protected IList<OrderStatusAudit> OrderAudits{get{return View.Order.OrderStatusAudits.ToList();}}
        
		protected void Page_Load(object sender, EventArgs e)
        {
        }

        #region IHasTabPage Members

        public void InitializeTabPage(TabPage tabPage)
        {
            // The button opens addauditmessage.aspx for this order's id in a 500 by 275 modal
            // titled "Add audit message".
            var menuButton = tabPage.Menu.NewImageButton();
            menuButton.Attributes.Add("onclick", JavaScriptFactory.OpenModalFunction("zenvalix/orders/addauditmessage.aspx?id=" + View.Order.OrderId, "Add audit message",500,275));
            menuButton.ToolTip = "Add audit message";
            menuButton.ImageUrl = "/umbraco/images/umbraco/textfield_add.png";
        }

        public bool ShowTab
        {
            get
            {
                return true;
            }
        }
        #endregion
    }
}
