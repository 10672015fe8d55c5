namespace ZenvaLix.Web.UI.Orders
{
    public partial class EditOrderOverview
    {
        protected global::System.Web.UI.WebControls.Localize Localize1;

        protected global::ZenvaLix.Web.UI.ZenvaLix.Orders.EditOrderAddress EditOrderAddress;

        protected global::System.Web.UI.WebControls.Repeater OrderPropertyRepeater;

        protected global::System.Web.UI.WebControls.Localize Localize2;

        protected global::System.Web.UI.WebControls.Repeater OrderLineRepeateren;

        protected global::System.Web.UI.WebControls.Repeater OrderDiscountRepeater;
    }
}
