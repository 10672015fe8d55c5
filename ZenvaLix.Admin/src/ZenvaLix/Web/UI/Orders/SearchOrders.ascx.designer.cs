namespace ZenvaLix.Web.UI.Orders
{
    public partial class SearchOrders
    {
        protected global::System.Web.UI.WebControls.TextBox OrderNumberTextBox;
        protected global::System.Web.UI.WebControls.TextBox CustomerFirstNameTextBox;
        protected global::System.Web.UI.WebControls.TextBox CustomerLastNameTextBox;
        protected global::System.Web.UI.WebControls.TextBox EmailTextBox;
        protected global::System.Web.UI.WebControls.TextBox PhoneNumberTextBox;
        protected global::System.Web.UI.WebControls.DropDownList OrderStatusDropDown;
        protected global::System.Web.UI.WebControls.DropDownList GroupDropDown;
        protected global::System.Web.UI.WebControls.TextBox PaymentReferenceTextBox;
        protected global::System.Web.UI.WebControls.Button SearchButton;
        protected global::System.Web.UI.WebControls.Panel SearchResultsPane;
        protected global::System.Web.UI.WebControls.Repeater OrdersRepeater;
    }
}
