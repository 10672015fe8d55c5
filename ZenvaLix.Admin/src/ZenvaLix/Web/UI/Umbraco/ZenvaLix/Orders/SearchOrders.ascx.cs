/*
 * Searches purchase orders by status, catalog group, order number and customer name taken from the
 * form, turns the matches into PurchaseOrderLine rows and binds them to a grid. On the first GET
 * the two dropdowns are filled and each gets a leading "-1" entry that means no filter. The search
 * button binds unsorted results and shows the results pane. A grid sort runs the search again and
 * orders it by the clicked column, with the direction toggled through the "sort" view-state key.
 * Each bound row gets a click handler that passes its order id to openOrderView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.ViewObjects;
using umbraco.uicontrols;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Orders
{
    public class SearchOrders : UserControl
    {
        protected TextBox OrderNumberTextBox;
        protected TextBox CustomerFirstNameTextBox;
        protected TextBox CustomerLastNameTextBox;
        protected DropDownList OrderStatusDropDown;
        protected DropDownList GroupDropDown;
        protected Button SearchButton;
        protected Pane SearchResultsPane;
        protected GridView PurchaseOrdersGridView;

        /// <summary>
        /// Cache fields, filled the first time the matching property is read and reused for the
        /// rest of this control instance.
        /// </summary>
        private IList<OrderStatus> _orderStatuses;
        private IList<ProductCatalogGroup> _groups;

        protected IList<OrderStatus> OrderStatuses
        {
            get
            {
                if (_orderStatuses == null)
                    _orderStatuses = OrderStatus.All().ToList();

                return _orderStatuses;
            }
        }

        protected IList<ProductCatalogGroup> Groups
        {
            get
            {
                if (_groups == null)
                    _groups = ProductCatalogGroup.All().ToList();

                return _groups;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Handlers attached in code are not kept across requests, so the sorting handler is
            // attached again on each load.
            PurchaseOrdersGridView.Sorting += PurchaseOrdersGridView_Sorting;

            // if GET we need to populate dropdown
            if (this.Page.IsPostBack == false)
            {
                OrderStatusDropDown.DataSource = OrderStatuses;
                OrderStatusDropDown.DataBind();
                // The "-1" entry goes at index 0, above the bound items, and SearchPurchaseOrders
                // treats it as no status filter.
                OrderStatusDropDown.Items.Insert(0, new ListItem(this.GetLocalResourceObject("AllStatuses").ToString(), "-1", true));

                GroupDropDown.DataSource = Groups;
                GroupDropDown.DataBind();
                GroupDropDown.Items.Insert(0, new ListItem(this.GetLocalResourceObject("AllStatuses").ToString(), "-1", true));
            }
        }

        /// <summary>
        /// The first click on a column stores it and returns Ascending, and a second click in a row
        /// on the same column returns Descending and clears the key. For example, OrderNumber,
        /// OrderNumber, OrderNumber gives Ascending, Descending, Ascending. Clicking CustomerName
        /// after OrderNumber gives Ascending.
        /// </summary>
        protected SortDirection GetSortDirection(string column)
        {
            SortDirection sortDirection = SortDirection.Ascending;

            if (ViewState["sort"] != null && ViewState["sort"].ToString() == column) 
            {
                sortDirection = SortDirection.Descending;
                ViewState["sort"] = null;
            }
            else 
            {
                ViewState["sort"] = column;
            }

            return sortDirection;
        }

        protected void PurchaseOrdersGridView_Sorting(object sender, GridViewSortEventArgs e)
        {
            // The results are fetched again from the current form values, not taken from the
            // earlier bind, so editing a field before sorting changes the rows.
            var purchaseOrders = SearchPurchaseOrders();
            var sortDirection = GetSortDirection(e.SortExpression);
            var ascending = (sortDirection == SortDirection.Ascending) ? true : false;

            IOrderedEnumerable<PurchaseOrderLine> sorted;

            switch (e.SortExpression)
            {
                case "OrderNumber":
                    sorted = Sort(purchaseOrders, p => p.OrderNumber, ascending);
                    break;
                case "CustomerName":
                    sorted = Sort(purchaseOrders, p => p.CustomerName, ascending);
                    break;
                case "CatalogSetName":
                    sorted = Sort(purchaseOrders, p => p.CatalogSetName, ascending);
                    break;
                case "CompletedDate":
                    sorted = Sort(purchaseOrders, p => p.CompletedDate, ascending);
                    break;
                case "OrderTotal":
                    sorted = Sort(purchaseOrders, p => p.OrderTotal, ascending);
                    break;
                case "Currency":
                    sorted = Sort(purchaseOrders, p => p.Currency, ascending);
                    break;
                case "Status":
                    sorted = Sort(purchaseOrders, p => p.Status, ascending);
                    break;
                default:
                    // An unknown sort expression binds an empty sequence and so empties the grid.
                    // OrderBy is called only so the value fits the IOrderedEnumerable variable.
                    sorted = Enumerable.Empty<PurchaseOrderLine>().OrderBy(p=>p.OrderNumber);
                    break;
            }

            PurchaseOrdersGridView.DataSource = sorted;
            PurchaseOrdersGridView.DataBind();
        }

        /// <summary>
        /// The key type is generic, so each column's selector keeps its own key type (string, date,
        /// total) for OrderBy.
        /// </summary>
        private static IOrderedEnumerable<PurchaseOrderLine> Sort<TKey>(IEnumerable<PurchaseOrderLine> purchaseOrders, Func<PurchaseOrderLine, TKey> sort, bool ascending)
        {
            return (ascending) ? purchaseOrders.OrderBy(sort) : purchaseOrders.OrderByDescending(sort);
        }

        protected void SearchButton_Clicked(object sender, EventArgs e)
        {
            var orders = SearchPurchaseOrders();

            PurchaseOrdersGridView.DataSource = orders;
            PurchaseOrdersGridView.DataBind();

            // The results pane is made visible only here, after a search.
            SearchResultsPane.Visible = true;
        }

        protected void PurchaseOrdersGridView_RowDataBound(object sender, GridViewRowEventArgs args)
        {
            // Rows with no PurchaseOrderLine as their DataItem, such as the header, fail the cast
            // and get no click handler.
            var order = args.Row.DataItem as PurchaseOrderLine;
            if (order != null)
            {
                args.Row.Attributes.Add("onclick", string.Format("openOrderView({0});", order.OrderId));
            }
        }

        private IList<PurchaseOrderLine> SearchPurchaseOrders()
        {
            int statusId, groupId;
            // If parsing fails the id is 0, and 0 counts as no filter just like -1.
            int.TryParse(OrderStatusDropDown.SelectedValue, out statusId);
            int.TryParse(GroupDropDown.SelectedValue, out groupId);

            // Each filter that applies adds another Where, so all the criteria have to match
            // together.
            var orders = PurchaseOrder.All();

            if (statusId != -1 && statusId != 0)
            {
                orders = orders.Where(x => x.OrderStatus.OrderStatusId == statusId);
            }
            if (groupId != -1 && groupId != 0)
            {
                orders = orders.Where(x => x.ProductCatalogGroup.ProductCatalogGroupId == groupId);
            }

            var orderNumber = OrderNumberTextBox.Text.Trim();
            if (!string.IsNullOrEmpty(orderNumber))
            {
                // The match is on any part of the order number, using the trimmed text. For
                // example, "12" matches order number "A1203".
                orders = orders.Where(x => x.OrderNumber.Contains(orderNumber));
            }

            var firstName = CustomerFirstNameTextBox.Text.Trim();
            if (!string.IsNullOrEmpty(firstName))
            {
                orders = orders.Where(x => x.Customer.FirstName.Contains(firstName));
            }

            var lastName = CustomerLastNameTextBox.Text.Trim();
            if (!string.IsNullOrEmpty(lastName))
            {
                orders = orders.Where(x => x.Customer.LastName.Contains(lastName));
            }

            // The first projection turns a missing status, customer, currency or catalog group
            // into an empty string. It also builds the customer name as first name, a space, then
            // last name. The second projection copies these values into PurchaseOrderLine, and
            // ToList runs the query once.
            var list = orders.Select(x => new
                                              {
                                                  x.OrderId,
                                                  x.OrderNumber,
                                                  x.CompletedDate,
                                                  x.OrderTotal,
                                                  OrderStatus = (x.OrderStatus != null) ? x.OrderStatus.Name : "",
                                                  CustumerName = (x.Customer != null) ? x.Customer.FirstName + " " + x.Customer.LastName : "",
                                                  CurrencyIsoCode = (x.BillingCurrency != null) ? x.BillingCurrency.ISOCode : "",
                                                  CatalogSetName = (x.ProductCatalogGroup != null) ? x.ProductCatalogGroup.Name : ""
                                              }).Select(x => new PurchaseOrderLine
                                                                 {
                                                                     OrderId = x.OrderId,
                                                                     OrderNumber = x.OrderNumber,
                                                                     CustomerName = x.CustumerName,
                                                                     Status = x.OrderStatus,
                                                                     CompletedDate = x.CompletedDate,
                                                                     Currency = x.CurrencyIsoCode,
                                                                     CatalogSetName = x.CatalogSetName,
                                                                     OrderTotal = x.OrderTotal
                                                                 }).ToList();
            return list;
        }
    }
}
