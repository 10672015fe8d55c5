/*
 * Lets an admin move a purchase order, found by the id in the query string, to a new status chosen
 * from a drop-down. Page_Load loads the order first, because the list of allowed statuses is
 * worked out from its current status. If that list is empty, a notice panel is shown instead of
 * the form. Saving passes the choice and the Umbraco user's name to OrderService, then closes the
 * modal window and reloads the order's edit page in the parent frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZenvaLix;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Transactions;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Umbraco.UI;
using umbraco.uicontrols;

namespace PelbeRen.Umbraco.ZenvaLix.Orders
{
    public class ChangeOrderStatus : UmbracoProtectedPage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected PlaceHolder ChangeStatusPlaceHolder;
        protected Localize Localize1;
        protected Localize Localize2;
        protected Localize Localize3;
        protected Localize Localize4;
        protected DropDownList NewStatusDropDownList;
        protected Button SaveButton;
        protected PlaceHolder NoAvailableStatusPlaceHolder;
        protected Localize Localize5;
        protected Localize Localize6;
        protected Localize Localize7;

        protected PurchaseOrder PurchaseOrder { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            PurchaseOrder = PurchaseOrder.SingleOrDefault(po => po.OrderId == QueryString.Common.Id);
            var orderStatuses = GetAvailableOrderStatusCollection(); 
            if (orderStatuses.Count() > 0)
            {
                NewStatusDropDownList.DataSource = GetAvailableOrderStatusCollection();
                ChangeStatusPlaceHolder.Visible = true;
                NoAvailableStatusPlaceHolder.Visible = false;
            }
            else
            {
                ChangeStatusPlaceHolder.Visible = false;
                NoAvailableStatusPlaceHolder.Visible = true;
            }

            // Binding only on the first request keeps the status the user picked. Rebinding on
            // postback would reset the drop-down before the click handler reads it.
            if (!Page.IsPostBack)
            {
                DataBind();
            }
        }

        /// <summary>
        /// A status that does not allow updates offers nothing. A fixed next status offers that one
        /// plus the always-available ones. An ordered status offers unordered, later or
        /// always-available statuses; for example, from order 2 it offers order 3 but not 1 or 2.
        /// An unordered status offers every status except itself.
        /// </summary>
        private IEnumerable<OrderStatus> GetAvailableOrderStatusCollection()
        {
            OrderStatus currentStatus = PurchaseOrder.OrderStatus;

            if (!currentStatus.AllowUpdate)
            {
                return new OrderStatus[0];
            }

            var orderStatuses = OrderStatus.All();
            if (currentStatus.NextOrderStatusId.HasValue)
            {
                return orderStatuses.Where(s => s.OrderStatusId == currentStatus.NextOrderStatusId.Value || s.AlwaysAvailable);
            }

            if (currentStatus.Order.HasValue)
            {
                return orderStatuses.Where(s => !s.Order.HasValue || s.Order.Value > currentStatus.Order.Value || s.AlwaysAvailable);
            }

            return orderStatuses.Where(s => s.OrderStatusId != currentStatus.OrderStatusId);
        }

        protected void SaveOrderStatus()
        {
            // The selected value is parsed as a status id, and int.Parse throws if it is not an
            // integer.
            var newStatusId = int.Parse(NewStatusDropDownList.SelectedValue);
            var newStatus = OrderStatus.SingleOrDefault(s => s.OrderStatusId == newStatusId);
            var orderService = new OrderService();
            orderService.ChangeOrderStatus(PurchaseOrder, newStatus, UmbracoUser.Name);
        }

        protected void SaveButton_Clicked(object sender, System.EventArgs e)
        {
            SaveOrderStatus();
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
                JavaScriptFactory.CreateJavascript(
                    JavaScriptFactory.CloseModalWindowFunction(),
                    string.Format("parent.right.document.location.href = 'editorder.aspx?id={0}';", PurchaseOrder.OrderId)
                    ));
        }

        public override void InitializeTabView(TabView tabView)
        {
        }
    }
}
