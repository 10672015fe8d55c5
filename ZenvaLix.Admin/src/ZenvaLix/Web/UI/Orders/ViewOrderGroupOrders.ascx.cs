/*
 * Lists the orders of one order status within a date range and offers bulk status changes. On
 * every request, Page_Load rebuilds the two date pickers and calls FilterOrders. FilterOrders
 * turns the filter drop-down value into a start and end date, queries the orders, stores them on
 * View.Orders and sets the repeater's data source; binding happens on the first load or in the
 * change handler. The filter choice is kept in the "OrderDropDownFilter" cookie and restored on a
 * later first load. The change-status command collects the ticked rows and opens a modal, or shows
 * an alert when nothing is ticked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.EntitiesV2.Queries.Orders;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using static ZenvaLix.Presentation.Resources;
using static ZenvaLix.Presentation.Resources.Images;
using ZenvaLix.Presentation.Views.Orders;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Controls.Extensions;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Runtime;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Security.Transactions;

namespace ZenvaLix.Web.UI.Orders
{

    public partial class ViewOrderGroupOrders : global::ZenvaLix.Presentation.Web.Controls.ViewEnabledControl<IViewOrderGroupView>, ISection
    {
        
        /// <summary>
        /// Cache for CanChangeOrderStatusForProductCatalogGroups. It is built from View.Orders, so
        /// it reflects whichever order list existed when it was first read.
        /// </summary>
        private IDictionary<int, bool> _canChangeForProductCatalogGroups;

        public bool ShowCustom = false;

        public IPropertyControlFactory ControlFactory { get; set; }

        public IDictionary<int, bool> CanChangeOrderStatusForProductCatalogGroups
        {
            get
            {
                if (_canChangeForProductCatalogGroups == null)
                {
                    _canChangeForProductCatalogGroups = GetCanChangeForAllProductCatalogGroupsListed();
                }
                return _canChangeForProductCatalogGroups;
            }
        }

        /// <summary>
        /// True whenever the lookup has any entry; the per-group true/false values are checked by
        /// CanChangeOrderStatusForProductCatalogGroup.
        /// </summary>
        public bool CanChangeOrderStatusForAtLeastOneProductCatalogGroup
        {
            get
            {
                return CanChangeOrderStatusForProductCatalogGroups.Any();
            }
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // The cookie is restored before ToggleCustomPanel, so the custom panel's visibility
            // matches the restored choice.
            if (!IsPostBack)
            {
                //Set cookie value for displaying all orders from FilterOrdersDropDownList
                if (Request.Cookies.Get("OrderDropDownFilter") != null)
                {
                    var cookieFilter = Request.Cookies.Get("OrderDropDownFilter");
                    if (!string.IsNullOrEmpty(cookieFilter.Value))
                    {
                        FilterOrdersDropDownList.SelectedValue = cookieFilter.Value;
                    }
                }

                ToggleCustomPanel();
            }

            ControlFactory = ObjectFactory.Instance.Resolve<IPropertyControlFactory>();
            // The pickers are plain controls added dynamically, so they must be recreated on every
            // request, including postbacks, or FindControl in FilterOrders would find nothing. The
            // defaults are one month ago and now.
            Update(DateTime.Today.AddMonths(-1), DateTime.Now);
            // Filtering must come after the pickers are recreated, because the custom case reads
            // their values. A postback keeps the rows it posted (their ticks); its handlers bind.
            FilterOrders();
            if (!IsPostBack)
                DataBind();
        }

        protected string Format(decimal? value)
        {
            return value.ToCurrencyAmount();
        }
        
        /// <summary>
        /// Clears each placeholder before adding its picker, so repeated calls never leave two
        /// controls with the same id.
        /// </summary>
        private void Update(DateTime startDateTime, DateTime endDateTime)
        {
            StartsOnDatePicker.Controls.Clear();
            StartsOnDatePicker.Controls.Add(ControlFactory.GetControl(new DateTimeTypeDefinition(), "StartDateTimePicker", startDateTime.ToString()));

            EndsOnDatePicker.Controls.Clear();
            EndsOnDatePicker.Controls.Add(ControlFactory.GetControl(new DateTimeTypeDefinition(), "EndDateTimePicker", endDateTime.ToString()));

        }

        public IList<ICommand> GetCommands()
        {
            string changeOrderText = GetLocalResourceObject("ChangeOrderStatus.Text").ToString();
            var commands = new List<ICommand>();
            // The change-status command is always offered; ChangeOrderStatus handles the case
            // where no row is ticked.
            commands.Add(new ImageCommand(x => ChangeOrderStatus()) { Icon = Images.Menu.Properties, Text = changeOrderText });
            // ONLY ADD THE COMMAND, IF ITS ALLOWED
            if (View.OrderStatus.AllowOrderEdit)
            {
                // The modal receives the current status id from the query string.
                commands.Add(new ClientImageCommand { Icon = Images.Menu.Create, Text = (string)GetLocalResourceObject("AddOrder.Text"), ClientCommand = JavaScriptFactory.OpenModalFunction(string.Format("/orders/addorder.aspx?id={0}", QueryString.Common.Id), (string)GetLocalResourceObject("AddOrderText.Text"), 500, 510) });
            }
            return commands;
        }

        public bool Show
        {
            get { return true; }
        }

        /// <summary>
        /// Returns the hidden order ids of all ticked rows, joined with commas, for example
        /// "12,15". DataBind recreates the repeater rows, so every checkbox is first cleared. After
        /// the rebind, the rows whose id was collected are ticked again, so the user's selection
        /// survives.
        /// </summary>
        public string FindAllCheckedOrders()
        {
            var orderIdList = new List<string>();

            foreach (RepeaterItem item in OrdersRepeater.Items)
            {
                var chkSend = item.FindControl("purchaseOrders") as CheckBox;
                var orderIdControl = item.FindControl("orderId") as HiddenField;
                if (chkSend != null && orderIdControl != null)
                { 
                    if( chkSend.Checked){
                        var orderId = orderIdControl.Value;
                        orderIdList.Add(orderId);
                    }
                    chkSend.Checked = false;
                }
            }
            DataBind();
            foreach (RepeaterItem item in OrdersRepeater.Items)
            {
                var chkSend = item.FindControl("purchaseOrders") as CheckBox;
                var orderIdControl = item.FindControl("orderId") as HiddenField;
                if (chkSend != null && orderIdControl != null && orderIdList.Contains(orderIdControl.Value))
                {
                    chkSend.Checked = true;
                }
            }
            return string.Join(",", orderIdList.ToArray());
        }

        /// <summary>
        /// Returns an empty lookup when there are no orders. Otherwise it takes each distinct group
        /// id among the orders, loads the matching groups and records whether the user may change
        /// order status for each. It also stores the result in the cache field.
        /// </summary>
        public IDictionary<int, bool> GetCanChangeForAllProductCatalogGroupsListed()
        {
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            var canChangeDictionary = new Dictionary<int, bool>();
            
            if(!View.Orders.Any())
            {
                return canChangeDictionary;
            }

            var uniqueProductCatalogGroupIds =
               View.Orders.Select(x => x.ProductCatalogGroupId).Distinct().ToList();

            var productCatalogGroupRepository = ObjectFactory.Instance.Resolve<IRepository<ProductCatalogGroup>>();
            var productCatalogGroups = productCatalogGroupRepository.Select().Where(x => uniqueProductCatalogGroupIds.Contains(x.ProductCatalogGroupId));

            foreach (var productCatalogGroup in productCatalogGroups)
            {
                var canChangeOrderStatus = securityService.CanChangeOrderStatus(productCatalogGroup);
                canChangeDictionary.Add(productCatalogGroup.ProductCatalogGroupId, canChangeOrderStatus);
            }

            return _canChangeForProductCatalogGroups = canChangeDictionary;
        }

        /// <summary>
        /// Both branches register under the key "refresh", so at most one of these scripts is
        /// emitted per request.
        /// </summary>
        private void ChangeOrderStatus()
        {
            var orderNumbers = FindAllCheckedOrders();
            var msgJavascriptAlert = GetLocalResourceObject("CheckOrdersAlert.Text").ToString();
            var changeOrderTitle = GetLocalResourceObject("ChangeOrderStatus.Text").ToString();
            if (orderNumbers.Length > 0)
                Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", JavaScriptFactory.CreateJavascript(JavaScriptFactory.OpenModalFunction(string.Format("/orders/changeorderstatus.aspx?name={0}&parentUrl={1}", orderNumbers, Page.Request.Url.PathAndQuery), changeOrderTitle, 600, 400)));
            else
                Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", JavaScriptFactory.CreateJavascript(string.Format("alert('{0}');", msgJavascriptAlert)));

        }
        
        /// <summary>
        /// Writes the selection to the response cookie that Page_Load reads back on a later first
        /// load. It then refilters and rebinds, because Page_Load did not bind on this postback.
        /// </summary>
        protected void FilterOrdersDropDownList_Changed(object sender, EventArgs e)
        {
            //set cookie
            if (Response.Cookies["OrderDropDownFilter"] != null)
            {
                Response.Cookies["OrderDropDownFilter"].Value = FilterOrdersDropDownList.SelectedValue;
            }
            
            ToggleCustomPanel();
            FilterOrders();
            OrdersRepeater.DataBind();
        }

        private void ToggleCustomPanel()
        {
            // Only the "custom" value shows the date pickers; any other value hides them.
            CustomFilterPanel.Visible = FilterOrdersDropDownList.SelectedValue == "custom";
        }

        /// <summary>
        /// Used by the repeater. Items that are not a PurchaseOrderSummary get the ticks of a fixed
        /// early date instead.
        /// </summary>
        protected long GetCompletedDateTicks(object o)
        {

            var orderSummary = o as PurchaseOrderSummary;
            if (orderSummary != null)
            {
                return orderSummary.CompletedDate.Ticks;
            }

            return new DateTime(1970, 1, 1).Ticks;
        }

        private void FilterOrders()
        {
            // The end date is now unless the custom case replaces it. The start is always
            // reassigned by a case below.
            DateTime start = DateTime.MinValue, end = DateTime.Now;

            switch (FilterOrdersDropDownList.SelectedValue)
            {

                case "day":
                    start = DateTime.Today;
                    break;
                case "week":
                    // Steps back to Monday. DayOfWeek counts Sunday as 0, so Wednesday (3) gives
                    // (3+6)%7 = 2 days back, and Sunday (0) gives 6 days back.
                    start = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
                    break;
                case "month":
                    start = DateTime.Today.AddMonths(-1);
                    break;
                case "3months":
                    start = DateTime.Today.AddMonths(-3);
                    break;
                case "year":
                    start = DateTime.Today.AddYears(-1);
                    break;
                case "custom":
                    // Start date : 
                    start = Convert.ToDateTime(ControlFactory.GetValue(StartsOnDatePicker.FindControl("StartDateTimePicker")).ToString()).ToLocalTime();
                    // End date :
                    end = Convert.ToDateTime(ControlFactory.GetValue(EndsOnDatePicker.FindControl("EndDateTimePicker")).ToString()).ToLocalTime();

                    break;
                default:
                    // Any value not matched above, such as an "all" option, uses a fixed early
                    // start, so it covers practically every order.
                    start = new DateTime(1753, 1, 1);
                    break;
            }
            
            var repository = ObjectFactory.Instance.Resolve<IRepository<PurchaseOrderSummary>>();
            View.Orders = repository.Select(new OrdersByStatusAndRangeQuery(start,end , View.OrderStatus, View.ProductCatalogGroupsUserCanViewOrdersFor)).ToList();

            // On the first load only, an empty result moves the drop-down to the next option and
            // filters again. For example, "day" with no orders tries "week", and so on, until
            // something is found or the last option is reached.
            if(!IsPostBack && View.Orders.Count() == 0)
            {
                int index = FilterOrdersDropDownList.SelectedIndex + 1;
                if (index <= FilterOrdersDropDownList.Items.Count - 1)
                {
                    FilterOrdersDropDownList.SelectedValue = FilterOrdersDropDownList.Items[index].Value;
                    FilterOrders();
                    // The recursive call has already set the data source, so this return avoids
                    // setting it a second time.
                    return;
                }
            }

            OrdersRepeater.DataSource = View.Orders;
        }
        
        protected bool CanChangeOrderStatusForProductCatalogGroup(int productCatalogGroupId)
        {
            // False for a group id that is not in the lookup, and for one whose permission is
            // false.
            return CanChangeOrderStatusForProductCatalogGroups.Any(x => x.Key == productCatalogGroupId && x.Value);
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
