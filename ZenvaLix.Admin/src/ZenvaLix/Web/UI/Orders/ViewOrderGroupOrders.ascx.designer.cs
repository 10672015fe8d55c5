namespace ZenvaLix.Web.UI.Orders
{
    public partial class ViewOrderGroupOrders
    {
        protected global::System.Web.UI.WebControls.DropDownList FilterOrdersDropDownList;
        protected global::System.Web.UI.WebControls.Panel CustomFilterPanel;
        protected global::System.Web.UI.WebControls.PlaceHolder StartsOnDatePicker;
        protected global::System.Web.UI.WebControls.PlaceHolder EndsOnDatePicker;
        protected global::System.Web.UI.WebControls.Button customFilterButton;
        protected global::System.Web.UI.WebControls.Repeater OrdersRepeater;
    }
}
