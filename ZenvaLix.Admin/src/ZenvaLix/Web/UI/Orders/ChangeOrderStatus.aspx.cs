/*
 * Code-behind for a modal page that moves one or more purchase orders to a new status. The orders
 * come from a comma-separated id list in the query string. The statuses offered depend only on the
 * status of the first order found. When no status can be chosen, a notice placeholder replaces the
 * form. Saving applies the chosen status to every listed order through the order service, then
 * reloads the parent URL, closes the modal and refreshes the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web.Pages;
using static ZenvaLix.Presentation.Web.QueryString;
using ZenvaLix.Transactions;

namespace ZenvaLix.Web.UI.Orders
{
    public class ChangeOrderStatus : ProtectedPage
    {
        protected Localize Localize1;
        protected PlaceHolder ChangeStatusPlaceHolder;
        protected Localize Localize8;
        protected Localize Localize2;
        protected Localize Localize3;
        protected Localize Localize4;
        protected DropDownList NewStatusDropDownList;
        protected Button SaveButton;
        protected PlaceHolder NoAvailableStatusPlaceHolder;
        protected Localize Localize5;
        protected Localize Localize6;
        protected Localize Localize7;

        protected IList<PurchaseOrder> PurchaseOrders
        {
            get
            {
                // Parsed and queried anew on each access. A value of "12,15" gives ids 12 and 15,
                // and an empty or non-numeric piece makes Convert.ToInt32 throw. Ids with no
                // matching order are dropped.
                var orderIds = Common.Name.Split(',');
                var orderIdsAsNumbers = new int[orderIds.Length];

                for (var i = 0; i < orderIds.Length; i++)
                    orderIdsAsNumbers[i] = Convert.ToInt32(orderIds[i]);

                return PurchaseOrder.All().Where(x => orderIdsAsNumbers.Contains(x.OrderId)).ToList();
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            var orderStatusCollection = GetAvailableOrderStatusCollection();

            // The data source is set on every load, but on postbacks it is never bound, because
            // DataBind only runs on the first request and the list items come from view state.
            if (orderStatusCollection.Any())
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

            if (!Page.IsPostBack)
            {
                DataBind();
            }
        }

        private IEnumerable<OrderStatus> GetAvailableOrderStatusCollection()
        {
            // First throws if none of the ids matched an order.
            var currentStatus = PurchaseOrders.First().OrderStatus;

            // A status that disallows updates leaves nothing to choose, so Page_Load shows the
            // notice placeholder.
            if (!currentStatus.AllowUpdate)
            {
                return new OrderStatus[] {};
            }

            var statuses = OrderStatus.All();

            // With a next status defined, the choices are that status plus every always-available
            // one. This set can include the current status if that status is always available, and
            // it is not sorted.
            if (currentStatus.NextOrderStatus != null)
            {
                return statuses.Where(x => x.OrderStatusId == currentStatus.NextOrderStatus.OrderStatusId
                                           || x.AlwaysAvailable);
            }

            // Without a next status, only always-available statuses other than the current one are
            // offered, ordered by Sort.
            return statuses.Where(x => x.OrderStatusId != currentStatus.OrderStatusId && x.AlwaysAvailable).OrderBy(x => x.Sort);
        }

        protected void SaveOrderStatus()
        {
            // int.Parse throws if the list is empty and has no selected value.
            var newOrderStatus = OrderStatus.Get(int.Parse(NewStatusDropDownList.SelectedValue));
            var orderService = ObjectFactory.Instance.Resolve<IOrderService>();

            // Every listed order gets the same status, whatever its own current status is, since
            // only the first order decided the choices.
            foreach (var order in PurchaseOrders)
            {
                orderService.ChangeOrderStatus(order, newOrderStatus);
            }
        }

        protected void SaveButton_Clicked(object sender, EventArgs e)
        {
            SaveOrderStatus();

            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
                                                        JavaScriptFactory.CreateJavascript(
                                                                                               JavaScriptFactory.ContentFrameFunction(
                                                                                                   Common.
                                                                                                       ParentUrl),
                                                                                               JavaScriptFactory.
                                                                                                   CloseModalWindowFunction(
                                                                                                       ),
                                                                                               JavaScriptFactory.
                                                                                                   RefreshTree()));
        }

        protected virtual string TextSanitizeOutput(string text)
        {
            return TextSanitizer.SanitizeOutput(text);
        }
    }
}
