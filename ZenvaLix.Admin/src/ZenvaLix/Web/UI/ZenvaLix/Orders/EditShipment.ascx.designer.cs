namespace ZenvaLix.Web.UI.ZenvaLix.Orders
{
	public partial class EditShipment
	{
		protected global::System.Web.UI.WebControls.ImageButton DeleteShipment;
		protected global::ZenvaLix.Web.UI.ZenvaLix.Orders.EditOrderAddress EditOrderAddress;
		protected global::ZenvaLix.Web.UI.ZenvaLix.Orders.EditShipmentInfo ShipmentInfo;
		protected global::ZenvaLix.Web.UI.ZenvaLix.Orders.EditOrderLines OrderLines;
	}
}
