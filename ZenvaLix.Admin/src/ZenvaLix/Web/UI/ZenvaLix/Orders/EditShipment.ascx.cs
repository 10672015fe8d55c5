/*
 * Control for one shipment of an order, built from an address control, a shipment-info control and
 * an order-lines control. Page_Load attaches the info control's save handler and then its own to
 * the view's Saving event. On save, this control writes back the edited address and removes the
 * shipment if it has no lines left while the order still has other shipments. Delete clicks are
 * forwarded to the view as deleting and deleted shipment events.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Orders;
using ZenvaLix.Presentation.Web.Controls;

namespace ZenvaLix.Web.UI.ZenvaLix.Orders
{
	public partial class EditShipment : ViewEnabledControl<IEditOrderView>
	{
		public Shipment Shipment { get; set; }
		private bool _isEditable = false;

		public bool IsEditable 
		{
			get { return _isEditable; }
			set
			{
				_isEditable = value;
			}
		}

		public int ShipmentIndex { get; set; }

		public IEditOrderView ShipmentView { get; set; }

		public bool CanDeleteShipment 
		{
			get
			{
				// The PurchaseOrder null check comes first, so MoreThanOneShipmentExistsOnOrder
				// never reads Shipments from a null order.
				return (this.Shipment.PurchaseOrder != null && MoreThanOneShipmentExistsOnOrder() && IsEditable);
			}
		}

		private bool MoreThanOneShipmentExistsOnOrder()
		{
			return this.Shipment.PurchaseOrder.Shipments.Count > 1;
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			// Attached on every load; delegates run in the order they are added, so the info
			// control's handler runs before this control's handler.
			View.Saving += ShipmentInfo.View_Saving;
			View.Saving += View_Saving;

			DeleteShipment.ToolTip = GetLocalResourceObject("DeleteShipment").ToString();
		}

		private void View_Saving(object sender, EntityCommandEventArgs<PurchaseOrder> e)
		{
			// Single throws unless the saved order contains this exact shipment once.
			var shipment = e.Entity.Shipments.Single(x => x == Shipment);
			shipment.ShipmentAddress = EditOrderAddress.GetModifiedOrderAddress();

			// An emptied shipment is removed unless it is the only shipment left on the order.
			if (!shipment.OrderLines.Any() && MoreThanOneShipmentExistsOnOrder())
			{
				e.Entity.RemoveShipment(shipment);
			}
		}

		protected void DeleteShipment_Click(object sender, ImageClickEventArgs e)
		{
			View.RaiseDeletingShipment(new EntityCommandEventArgs<Shipment>(Shipment));
			View.RaiseDeletedShipment(new EntityCommandEventArgs<Shipment>(Shipment));
		}
	}
}
