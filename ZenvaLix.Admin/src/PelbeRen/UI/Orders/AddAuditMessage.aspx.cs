/*
 * Loads the purchase order named by the query string id on every request and binds the page only
 * on the first request. On save, the typed message goes through the sanitizer's output method and
 * is added as an audit trail entry through the order service, and the order is then saved. A
 * client script then reloads the order's edit page on its audit tab in the content frame and
 * closes the modal window.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Transactions;
using ZenvaLix.Presentation.Web.Pages;
using static ZenvaLix.Presentation.Web.QueryString;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.UI;

namespace PelbeRen.UI.Orders
{
    public partial class AddAuditMessage : ProtectedPage
    {
        protected PurchaseOrder PurchaseOrder { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Loaded on postbacks too, so SaveOrderStatus, which runs later in the same request,
            // always has the order to work on.
            PurchaseOrder = PurchaseOrder.Get(Common.Id);

            if (!Page.IsPostBack)
            {
                DataBind();
            }
        }

        protected void SaveOrderStatus()
        {
            var orderService = ObjectFactory.Instance.Resolve<IOrderService>();

            orderService.AddAuditTrail(PurchaseOrder, TextSanitizer.SanitizeOutput(txtMessage.Text));
            // The audit entry is added to the loaded order before this save, so the save runs
            // after the service call has dealt with the order.
            PurchaseOrder.Save();
        }

        protected void SaveButton_Clicked(object sender, EventArgs e)
        {
            SaveOrderStatus();

            // The script is registered under the key "refresh". Example: order 42 gives
            // /orders/editorder.aspx?id=42&currenttab=EditOrderAudit.ascx in the content frame.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", JavaScriptFactory.CreateJavascript(new[] {
                JavaScriptFactory.ContentFrameFunction(string.Format("/orders/editorder.aspx?id={0}&currenttab={1}", PurchaseOrder.OrderId, "EditOrderAudit.ascx")),
                JavaScriptFactory.CloseModalWindowFunction()
            }));
        }
    }
}
