namespace ZenvaLix.Web.UI.Orders
{
    public partial class EditOrderShipments
    {
        protected global::System.Web.UI.WebControls.Repeater ShipmentRepeater;
    }
}
