/*
 * Contract for a view that edits one ShippingMethod and holds settable lists of related countries,
 * service names, payment methods, price groups and catalog groups.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Settings.Orders
{
    public interface IEditShippingMethodView:ISaveableView<ShippingMethod>, IRefreshableView
    {
        /// <summary>
        /// ShippingMethodId and IsNew are get-only, so callers can read them but only the view
        /// supplies them.
        /// </summary>
        int ShippingMethodId { get; }
        bool IsNew { get; }
        ShippingMethod ShippingMethod{ get; set; }
        IList<Country> Countries { get; set; }
        IList<string> ShippingMethodServices { get; set; }
        IList<PaymentMethod> PaymentMethods { get; set; }
        IList<PriceGroup> PriceGroups { get; set; }
        IList<ProductCatalogGroup> ProductCatalogGroups { get; set; }
    }
}
