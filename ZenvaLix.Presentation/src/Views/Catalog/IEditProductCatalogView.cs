/*
 * Edit view for a product catalog with save events and Refresh. The catalog, price groups, member
 * groups, definitions and blacklist are assignable; the two ids and IsNew are read-only.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Catalog
{
    public interface IEditProductCatalogView : ISaveableView<ProductCatalog>, IRefreshableView
	{
		ProductCatalog Catalog { get; set; }
		IList<PriceGroup> PriceGroups { get; set; }
		IList<MemberGroup> MemberGroups { get; set; }
        IList<Definition> Definitions { get; set; }

		int ProductCatalogId { get;  }
		int ProductCatalogGroupId { get;  }
		bool IsNew { get;  }
        IList<string> PropertiesToBlackList { get; set; }
    }
}
