/*
 * Order list view: an assignable status, the order summaries, and the catalog groups the user may
 * view orders for, plus save events.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Orders;

namespace ZenvaLix.Presentation.Views.Orders
{
    public interface IViewOrderGroupView : ISaveableView<PurchaseOrder>
	{
        OrderStatus OrderStatus { get; set; }
        IList<PurchaseOrderSummary> Orders { get; set; }
        IList<ProductCatalogGroup> ProductCatalogGroupsUserCanViewOrdersFor { get; set; }
    }
}
