namespace ZenvaLix.Web.UI.ZenvaLix.Orders
{
	public partial class EditOrderAddress
	{
		protected global::System.Web.UI.WebControls.PlaceHolder EditableFields;
		protected global::System.Web.UI.WebControls.TextBox BillingFirstName;
		protected global::System.Web.UI.WebControls.TextBox BillingLastName;
		protected global::System.Web.UI.WebControls.TextBox AddressLine1;
		protected global::System.Web.UI.WebControls.TextBox AddressLine2;
		protected global::System.Web.UI.WebControls.TextBox PostalCode;
		protected global::System.Web.UI.WebControls.TextBox City;
		protected global::System.Web.UI.WebControls.TextBox State;
		protected global::System.Web.UI.WebControls.DropDownList CountryDropDown;
		protected global::System.Web.UI.WebControls.TextBox EmailAddress;
		protected global::System.Web.UI.WebControls.RegularExpressionValidator regexEmailValid;
		protected global::System.Web.UI.WebControls.TextBox PhoneNumber;
		protected global::System.Web.UI.WebControls.TextBox MobilePhoneNumber;
		protected global::System.Web.UI.WebControls.TextBox CompanyName;
		protected global::System.Web.UI.WebControls.LinkButton CancelEditLink;
		protected global::System.Web.UI.WebControls.PlaceHolder NotEditableFields;
		protected global::System.Web.UI.WebControls.LinkButton EditAddressLink;
	}
}
