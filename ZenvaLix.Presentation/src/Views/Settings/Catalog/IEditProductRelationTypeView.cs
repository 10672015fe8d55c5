/*
 * Product relation type edit view with save events, Refresh, and a read-only type, id and IsNew.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Settings.Catalog
{
    public interface IEditProductRelationTypeView : ISaveableView<ProductRelationType>, IRefreshableView
	{
		ProductRelationType ProductRelationType { get; }
		int ProductRelationTypeId { get; }
        bool IsNew { get;  }
	}
}
