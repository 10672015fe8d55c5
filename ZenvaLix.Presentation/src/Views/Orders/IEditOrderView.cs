/*
 * Edit view for a purchase order with save events, the order, and a read-only id, customer and
 * billing address. Order lines, discounts and shipments each have their own set of events. Every
 * event declared here has a matching public Raise method that takes the same arguments.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Catalog;

namespace ZenvaLix.Presentation.Views.Orders
{
    public interface IEditOrderView : ISaveableView<PurchaseOrder>
	{
		int OrderId { get;  }
		PurchaseOrder Order { get; set; }

		Customer Customer { get; }
		OrderAddress BillingAddress { get; }

        /// <summary>
        /// Three deletion events for order lines, named like the three IDeletableView events.
        /// </summary>
        event EventHandler<EntityCommandEventArgs<OrderLine>> DeletingOrderLine;
        event EventHandler<EntityCommandEventArgs<OrderLine>> DeleteOrderLine;
        event EventHandler<EntityCommandEventArgs<OrderLine>> DeletedOrderLine;

        void RaiseDeletingOrderLine(EntityCommandEventArgs<OrderLine> e);
        void RaiseDeleteOrderLine(EntityCommandEventArgs<OrderLine> e);
        void RaiseDeletedOrderLine(EntityCommandEventArgs<OrderLine> e);

        event EventHandler<EntityCommandEventArgs<Discount>> DeletingDiscount;
        event EventHandler<EntityCommandEventArgs<Discount>> DeleteDiscount;
        event EventHandler<EntityCommandEventArgs<Discount>> DeletedDiscount;

        /// <summary>
        /// Shipments have four events: Deleting and Deleted for removal, and Create and Created for
        /// adding.
        /// </summary>
        event EventHandler<EntityCommandEventArgs<Shipment>> DeletedShipment;
        event EventHandler<EntityCommandEventArgs<Shipment>> DeletingShipment;
        event EventHandler<EntityCommandEventArgs<Shipment>> CreateShipment;
        event EventHandler<EntityCommandEventArgs<Shipment>> CreatedShipment;
        
		/// <summary>
		/// The discount raise methods sit above the shipment ones; each matches one event by name
		/// and argument type.
		/// </summary>
		void RaiseDeletingDiscount(EntityCommandEventArgs<Discount> e);
		void RaiseDeleteDiscount(EntityCommandEventArgs<Discount> e);
		void RaiseDeletedDiscount(EntityCommandEventArgs<Discount> e);

        void RaiseDeletingShipment(EntityCommandEventArgs<Shipment> e);
        void RaiseDeletedShipment(EntityCommandEventArgs<Shipment> e);
        void RaiseCreateShipment(EntityCommandEventArgs<Shipment> e);
        void RaiseCreatedShipment(EntityCommandEventArgs<Shipment> e);
    }
}
