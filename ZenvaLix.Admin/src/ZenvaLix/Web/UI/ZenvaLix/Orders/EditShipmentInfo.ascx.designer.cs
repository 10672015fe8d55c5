namespace ZenvaLix.Web.UI.ZenvaLix.Orders
{
	public partial class EditShipmentInfo
	{
		protected global::System.Web.UI.WebControls.PlaceHolder ShowInfoPlaceHolder;
		protected global::System.Web.UI.WebControls.Localize Localize1;
		protected global::System.Web.UI.WebControls.Localize Localize2;
		protected global::System.Web.UI.WebControls.Localize Localize3;
		protected global::System.Web.UI.WebControls.LinkButton EditLink;
		protected global::System.Web.UI.WebControls.PlaceHolder EditInfoPlaceHolder;
		protected global::System.Web.UI.WebControls.Localize Localize4;
		protected global::System.Web.UI.WebControls.DropDownList ShippingMethodDropDown;
		protected global::System.Web.UI.WebControls.Localize Localize5;
		protected global::System.Web.UI.WebControls.TextBox TrackAndTraceTextBox;
		protected global::System.Web.UI.WebControls.Localize Localize6;
		protected global::System.Web.UI.WebControls.TextBox DeliveryNotesTextBox;
		protected global::System.Web.UI.WebControls.LinkButton CancelLink;
	}
}
