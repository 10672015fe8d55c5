/*
 * Enumerates the kinds of catalog item, from catalog group down to sellable.
 */
namespace ZenvaLix.Web.UI.ZenvaLix.Catalog.Dialogs
{
    public enum CatalogItemType
    {
        ProductCatalogGroup,
        ProductCatalog,
        Category,
        Product,
        ProductVariant,
        Sellable
    }
}
