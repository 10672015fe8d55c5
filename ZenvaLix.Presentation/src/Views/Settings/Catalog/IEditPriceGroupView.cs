/*
 * Price group edit view; the group and its id are read-only, and only the currency list is
 * assignable.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Settings.Catalog
{
    public interface IEditPriceGroupView : ISaveableView<PriceGroup>, IRefreshableView
	{
		IList<Currency> Currencies { get; set; }
		PriceGroup PriceGroup { get; }
		int PriceGroupId { get; }
		bool IsNew { get; }
	}
}
