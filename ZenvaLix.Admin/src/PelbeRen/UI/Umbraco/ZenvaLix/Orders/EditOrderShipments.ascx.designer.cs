namespace PelbeRen.UI.Umbraco.ZenvaLix.Orders
{
	public partial class EditOrderShipments
	{
		protected global::System.Web.UI.WebControls.Repeater PaymentRepeater;

		protected global::System.Web.UI.WebControls.Repeater ShipmentRepeater;

		protected global::umbraco.uicontrols.Pane Pane3;

		protected global::System.Web.UI.WebControls.Repeater AddressRepeater;
	}
}
