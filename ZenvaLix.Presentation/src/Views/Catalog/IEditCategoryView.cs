/*
 * Edit-category view that combines the save, delete, tab and refresh contracts. The category, its
 * parent, the catalog, the definitions, the category list and the property blacklist are
 * assignable; the three ids and IsNew are read-only.
 */
using System.Collections.Generic;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Catalog
{
	public interface IEditCategoryView : ISaveableView<Category>, IDeletableView<Category>, ITabView, IRefreshableView
	{
		ProductCatalog ProductCatalog { get; set; }
        IList<Definition> CategoryDefinitions { get; set; }
        Category ParentCategory { get; set; }
		Category Category { get; set; }
        IList<Category> Categories { get; set; }

		int CategoryId { get; }
		int ParentCategoryId { get; }
		int ProductCatalogId { get; }

        bool IsNew { get; }

        IList<string> PropertiesToBlackList { get; set; }
    }
}
