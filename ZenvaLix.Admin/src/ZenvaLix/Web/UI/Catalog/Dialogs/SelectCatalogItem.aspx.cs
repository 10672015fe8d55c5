/*
 * Names catalog item kinds, from catalog group to sellable, plus a final None.
 */
using System.Web.UI;
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Web.UI.Catalog.Dialogs
{
    public enum CatalogItemType
    {
        ProductCatalogGroup,
        ProductCatalog,
        Category,
        Product,
        ProductVariant,
        Sellable,
        None
    }
}
