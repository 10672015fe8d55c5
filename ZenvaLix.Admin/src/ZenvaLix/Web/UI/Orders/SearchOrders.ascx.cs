/*
 * Renders an order search form and lists matching purchase orders. On the first request, Page_Load
 * fills the status and group drop-downs and puts a "-1" entry at the top of each. When the search
 * button is clicked, SearchPurchaseOrders builds an OrdersSearchSummaryQuery from the trimmed text
 * boxes, the selected drop-down values, the current culture and the groups whose orders the user
 * may view. It maps each row to a PurchaseOrderLine and binds the list to OrdersRepeater. The
 * repeater markup calls GetOrderTotal and SanitizeOutput for each row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Orders;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Security.Transactions;

namespace ZenvaLix.Web.UI.Orders
{
    using global::ZenvaLix.Presentation.ViewObjects;

    public partial class SearchOrders : System.Web.UI.UserControl
    {
        /// <summary>
        /// Filled lazily by OrderStatuses, so the status list is read at most once per control
        /// instance.
        /// </summary>
        private IList<OrderStatus> _orderStatuses;
        private IList<ProductCatalogGroup> _groups;

        protected virtual global::ZenvaLix.Security.ITextSanitizer TextSanitizer { get { return ObjectFactory.Instance.Resolve<global::ZenvaLix.Security.ITextSanitizer>(); } }

        protected IList<OrderStatus> OrderStatuses { 
            get
            {
                if (_orderStatuses == null)
                {
                    _orderStatuses = OrderStatus.All().ToList();
                }

                return _orderStatuses;
            } 
        }

        /// <summary>
        /// Asks the security service on every read; the field is overwritten each time and is never
        /// used as a cache.
        /// </summary>
        protected IList<ProductCatalogGroup> Groups
        {
            get
            {
                var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
                _groups = securityService.GetProductCatalogGroups();
                return _groups;
            }
        } 

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Binding only on the first request lets postbacks keep the user's selections from
            // view state.
            if (!Page.IsPostBack)
            {
                OrderStatusDropDown.DataSource = OrderStatuses;
                OrderStatusDropDown.DataBind();
                // The extra first item has the value "-1", which SearchPurchaseOrders passes on
                // unchanged as the status id.
                OrderStatusDropDown.Items.Insert(0, new System.Web.UI.WebControls.ListItem(GetLocalResourceObject("AllStatuses").ToString(), "-1", true));
                 
                GroupDropDown.DataSource = Groups;
                GroupDropDown.DataBind();
                // Same "-1" first entry for the group list, so Convert.ToInt32 in the search
                // always gets a number.
                GroupDropDown.Items.Insert(0, new System.Web.UI.WebControls.ListItem(GetLocalResourceObject("AllStatuses").ToString(), "-1", true));
            }
        }

        protected void SearchButton_Clicked(object sender, System.EventArgs e)
        {
            var searchResults = SearchPurchaseOrders();
            OrdersRepeater.DataSource = searchResults;
            OrdersRepeater.DataBind();
            SearchResultsPane.Visible = true;

        }

        /// <summary>
        /// Every text criterion is trimmed first, so input that is only spaces reaches the query as
        /// an empty string.
        /// </summary>
        private IList<PurchaseOrderLine> SearchPurchaseOrders()
        {

            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            var localizationContext = ObjectFactory.Instance.Resolve<ILocalizationContext>();
            var repository = ObjectFactory.Instance.Resolve<IRepository<OrderSearchSummary>>();

            var orderQuery = new OrdersSearchSummaryQuery(
                localizationContext.CurrentCultureCode,
                OrderNumberTextBox.Text.Trim(),
                CustomerFirstNameTextBox.Text.Trim(),
                CustomerLastNameTextBox.Text.Trim(),
                EmailTextBox.Text.Trim(),
                PhoneNumberTextBox.Text.Trim(),
                Convert.ToInt32(OrderStatusDropDown.SelectedValue),
                Convert.ToInt32(GroupDropDown.SelectedValue),
                PaymentReferenceTextBox.Text.Trim(),
                securityService.ProductCatalogGroupsUserCanViewOrdersFor().Select(e => e.ProductCatalogGroupId).ToList()
            );

            return repository.Select(orderQuery).Select(e => new PurchaseOrderLine(
                    e.OrderId,
                    e.OrderNumber,
                    e.CustomerName,
                    e.OrderStatus,
                    e.Submitted,
                    e.Currency,
                    e.StoreName,
                    e.OrderTotal)).ToList();
        }

        /// <summary>
        /// Called from the repeater with each bound item. A missing item, an item that is not a
        /// line, or a null total all give 0.
        /// </summary>
        protected decimal GetOrderTotal(object dataItem)
        {
            var data = dataItem as PurchaseOrderLine;
            if (data == null)
                return 0m;
            if (!data.OrderTotal.HasValue)
                return 0m;

            // Decimal.Round with no mode uses banker's rounding: 12.345 becomes 12.34 and 12.355
            // becomes 12.36.
            return Decimal.Round(data.OrderTotal.Value, 2);
        }
        
        /// <summary>
        /// Sanitizes untrusted output to prevent XSS. 
        /// </summary>
        protected virtual string SanitizeOutput(string text)
        {
            return TextSanitizer.SanitizeOutput(text);
        }
    }
}
