/*
 * Modal page that adds a free-text audit entry to an order. The order is chosen by the id in the
 * query string. Clicking save writes txtMessage as an audit trail entry, then sends script that
 * closes the modal and sends the order editor back to its audit tab.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Domain;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco.UI;
using ZenvaLix.Umbraco.Security;
using ZenvaLix.Transactions;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Presentation.Views.Catalog;

namespace PelbeRen.Umbraco.ZenvaLix.Orders
{
    public class AddAuditMessage : UmbracoProtectedPage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected PlaceHolder ChangeStatusPlaceHolder;
        protected Localize Localize1;
        protected Localize Localize2;
        protected Localize Localize3;
        protected TextBox txtMessage;
        protected Button SaveButton;

        protected global::ZenvaLix.EntitiesV2.PurchaseOrder PurchaseOrder
        {
            get;
            set;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The order is loaded on every request, postbacks included, so PurchaseOrder is set
            // when SaveButton_Clicked runs.
            PurchaseOrder = PurchaseOrder.SingleOrDefault(po => po.OrderId == global::ZenvaLix.Presentation.Web.QueryString.Common.Id );

            if (!Page.IsPostBack)
               DataBind();
          
        }

       /// <summary>
       /// Despite its name, this changes no status and only records the typed text as an audit
       /// trail entry.
       /// </summary>
       protected void SaveOrderStatus()
    		{
    			var orderService = new OrderService();
                orderService.AddAuditTrail(PurchaseOrder, txtMessage.Text);
    		}

        /// <summary>
        /// The script reloads the parent's right frame at editorder.aspx for this order with
        /// EditOrderAudit.ascx active, so the new entry shows up at once.
        /// </summary>
        protected void SaveButton_Clicked(object sender, EventArgs e)
        {
            SaveOrderStatus();
            Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "refresh",
                JavaScriptFactory.CreateJavascript
                (
                    JavaScriptFactory.CloseModalWindowFunction(),
                    String.Format("parent.right.document.location.href = 'editorder.aspx?id={0}&activetab={1}';", PurchaseOrder.OrderId, "EditOrderAudit.ascx")
                ));
        }

        /// <summary>
        /// Empty because this page adds no tabs.
        /// </summary>
        public override void InitializeTabView(umbraco.uicontrols.TabView tabView)
        {
        }
    }
}
