/*
 * User control that shows an order address either read-only or as editable fields, and switches
 * between the two panels on each toggle. Opening the editor binds the full country list and
 * preselects the address's current country. GetModifiedOrderAddress copies the sanitized field
 * values back onto OrderAddress only while the editor is open, and otherwise returns the address
 * unchanged. View_Saved closes an open editor after a save.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Security;

namespace ZenvaLix.Web.UI.ZenvaLix.Orders
{
	public partial class EditOrderAddress : System.Web.UI.UserControl
	{
		/// <summary>
		/// Resolved anew on every access rather than cached.
		/// </summary>
		protected ITextSanitizer TextSanitizer { get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); } }
		public OrderAddress OrderAddress { get; set; }
		public bool IsEditable { get; set; }

		protected void Page_Load(object sender, EventArgs e)
		{
			// Set on first load only; on postbacks the visibility is restored from view state.
			if(!IsPostBack)
			{
				EditAddressLink.Visible = IsEditable;
			}
		}

		public OrderAddress GetModifiedOrderAddress()
		{
			// When the read-only panel is showing, no fields are read and the address passes
			// through untouched.
			if (this.EditableFields.Visible)
			{
				this.OrderAddress.FirstName = TextSanitizer.SanitizeInput(this.BillingFirstName.Text);
				this.OrderAddress.LastName = TextSanitizer.SanitizeInput(this.BillingLastName.Text);
				this.OrderAddress.Line1 = TextSanitizer.SanitizeInput(this.AddressLine1.Text);
				this.OrderAddress.Line2 = TextSanitizer.SanitizeInput(this.AddressLine2.Text);
				this.OrderAddress.City = TextSanitizer.SanitizeInput(this.City.Text);
				this.OrderAddress.State = TextSanitizer.SanitizeInput(this.State.Text);
				this.OrderAddress.PostalCode = TextSanitizer.SanitizeInput(this.PostalCode.Text);
				this.OrderAddress.City = TextSanitizer.SanitizeInput(this.City.Text);
				// The dropdown value is a CountryId as bound in ToggleEditor; Convert.ToInt32
				// gives 0 for null and throws on non-numeric text.
				this.OrderAddress.Country = Country.Get(Convert.ToInt32(TextSanitizer.SanitizeInput(this.CountryDropDown.SelectedValue)));
				this.OrderAddress.EmailAddress = TextSanitizer.SanitizeInput(this.EmailAddress.Text);
				this.OrderAddress.PhoneNumber = TextSanitizer.SanitizeInput(this.PhoneNumber.Text);
				this.OrderAddress.MobilePhoneNumber = TextSanitizer.SanitizeInput(this.MobilePhoneNumber.Text);
				this.OrderAddress.CompanyName = TextSanitizer.SanitizeInput(this.CompanyName.Text);
			}
			return OrderAddress;
		}

		public void View_Saved(object sender, EntityCommandEventArgs<PurchaseOrder> e)
		{
			// Toggling a closed editor would open it, so the toggle happens only when the editor
			// is open.
			if (!EditableFields.Visible)
				return;

			ToggleEditor();
		}

		protected void ToggleEditable(object sender, EventArgs e)
		{
			ToggleEditor();
		}

		private void ToggleEditor()
		{
			// Both panels are flipped together, so they stay opposite if they start that way.
			EditableFields.Visible = !EditableFields.Visible;
			NotEditableFields.Visible = !NotEditableFields.Visible;


			// if editable
			if (EditableFields.Visible)
			{
				// The list is rebound each time the editor opens, which replaces any earlier
				// selection.
				this.CountryDropDown.DataSource = Country.All();
				this.CountryDropDown.DataTextField = "Name";
				this.CountryDropDown.DataValueField = "CountryId";
				this.CountryDropDown.DataBind();

				// If the address's country id is not in the list, no item is marked and the
				// dropdown falls back to its default selection.
				ListItem item = this.CountryDropDown.Items.FindByValue(OrderAddress.Country.CountryId.ToString());

				if (item != null)
				{
					item.Selected = true;
				}
			}
		}
	}
}
