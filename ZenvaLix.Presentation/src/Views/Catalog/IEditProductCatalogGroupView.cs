/*
 * Edit view for a catalog group that combines save events with Refresh. It holds the group plus
 * assignable lists of domains, currencies, email profiles, reviews needing attention, order number
 * series, member groups, member types and definitions. The group id and IsNew are read-only.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Content;

namespace ZenvaLix.Presentation.Views.Catalog
{
    public interface IEditProductCatalogGroupView : ISaveableView<ProductCatalogGroup>, IRefreshableView
	{
		ProductCatalogGroup ProductCatalogGroup { get; set; }
		IList<Domain> Domains { get; set; }
		IList<Currency> Currencies { get; set; }
		IList<EmailProfile> EmailProfiles { get; set; }
        IList<ProductReview> ProductReviewsRequiringAttention { get; set; }
        IList<OrderNumberSerie> OrderNumberSeries { get; set; }
        IList<MemberGroup> MemberGroups { get; set; }
		IList<MemberType> MemberTypes { get; set; }
        IList<Definition> Definitions { get; set; }
		int ProductCatalogGroupId { get;  }
		bool IsNew { get; }
        IList<string> PropertiesToBlackList { get; set; }
    }
}
