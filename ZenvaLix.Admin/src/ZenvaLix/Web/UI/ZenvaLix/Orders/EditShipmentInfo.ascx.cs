/*
 * User control that shows a shipment's shipping method, track-and-trace code and delivery note,
 * and toggles between a read-only panel and an edit panel. Opening the editor binds all shipping
 * methods and fills the text boxes from the Shipment. View_Saving, attached by the parent shipment
 * control, copies the sanitized edits back onto the Shipment and closes the editor. Nothing is
 * written while the edit panel is hidden.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Orders;
using ZenvaLix.Security;

namespace ZenvaLix.Web.UI.ZenvaLix.Orders
{
	public partial class EditShipmentInfo : System.Web.UI.UserControl
	{
		protected ITextSanitizer TextSanitizer { get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); } }
		public Shipment Shipment { get; set; }
		public bool IsEditable { get; set; }
		

		protected void Page_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
				// Set on first load only; on postbacks the visibility is restored from view state.
				EditLink.Visible = IsEditable;
			}
		}

		public void View_Saving(object sender, EntityCommandEventArgs<PurchaseOrder> e)
		{
			// Only an open editor holds values to apply.
			if(!EditInfoPlaceHolder.Visible)
				return;
			
			// The dropdown value is a ShippingMethodId as bound in ToggleEditor; a non-numeric
			// value makes Convert.ToInt32 throw.
			Shipment.ShippingMethod = ShippingMethod.Get(Convert.ToInt32(ShippingMethodDropDown.SelectedValue));
			Shipment.TrackAndTrace = TextSanitizer.SanitizeInput(TrackAndTraceTextBox.Text);
			Shipment.DeliveryNote = TextSanitizer.SanitizeInput(DeliveryNotesTextBox.Text);

			// Applying the edits also switches back to the read-only panel.
			ToggleEditor();
		}

		protected void ToggleEditable(object sender, EventArgs e)
		{
			ToggleEditor();
		}

		private void ToggleEditor()
		{
			EditInfoPlaceHolder.Visible = !EditInfoPlaceHolder.Visible;
			ShowInfoPlaceHolder.Visible = !ShowInfoPlaceHolder.Visible;

			// if editable
			if (EditInfoPlaceHolder.Visible)
			{
				this.ShippingMethodDropDown.DataSource = ShippingMethod.All();
				this.ShippingMethodDropDown.DataTextField = "Name";
				this.ShippingMethodDropDown.DataValueField = "ShippingMethodId";
				// Setting SelectedValue before DataBind works because the list keeps the value and
				// selects the matching item after binding; it throws if no bound item has that id.
				this.ShippingMethodDropDown.SelectedValue = Shipment.ShippingMethod.ShippingMethodId.ToString();
				this.ShippingMethodDropDown.DataBind();

				this.TrackAndTraceTextBox.Text = Shipment.TrackAndTrace;
				this.DeliveryNotesTextBox.Text = Shipment.DeliveryNote;
			}
		}

		protected virtual string SanitizeOutput(string text)
		{
			return TextSanitizer.SanitizeOutput(text);
		}
	}
}
