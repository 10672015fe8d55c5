/*
 * Payment method edit view with save events and Refresh. The id and IsNew are read-only. The
 * method, its service names as strings, countries, price groups, catalog groups and definitions
 * are all assignable.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Settings.Orders
{
    public interface IEditPaymentMethodView : ISaveableView<PaymentMethod>, IRefreshableView
	{
		int PaymentMethodId { get; }
		bool IsNew { get;  }

        PaymentMethod PaymentMethod { get; set; }
        IList<string> PaymentMethodServices { get; set; }
        IList<Country> Countries { get; set; }
        IList<PriceGroup> PriceGroups { get; set; }
        IList<ProductCatalogGroup> ProductCatalogGroups { get; set; }
        IList<Definition> PaymentMethodDefinitions { get; set; }
    }
}
