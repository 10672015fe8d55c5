namespace ZenvaLix.Web.UI.ZenvaLix.Orders
{
	public partial class EditOrderLines
	{
		protected global::System.Web.UI.WebControls.PlaceHolder OrderListPlaceholder;
		protected global::System.Web.UI.WebControls.Repeater OrderLineRepeater;
	}
}
