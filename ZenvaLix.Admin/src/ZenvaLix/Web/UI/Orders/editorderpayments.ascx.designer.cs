namespace ZenvaLix.Web.UI.Orders
{
    public partial class EditOrderPayments
    {
        protected global::System.Web.UI.WebControls.Repeater PaymentRepeater;
    }
}
