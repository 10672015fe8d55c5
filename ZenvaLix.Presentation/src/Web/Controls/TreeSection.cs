/*
 * Enumerates tree sections such as catalog, products, content and images. The twelve members take
 * implicit values zero through eleven.
 */
namespace ZenvaLix.Presentation.Web.Controls
{
    public enum TreeSection
    {
        Catalog,
        Products,
        Content,
        Image,
        Tree,
        CampaignItem,
        Category,
        Definition,
        CatalogSearchFind,
        VariantSearchFind,
        Product,
        ProductCatalog
    }
}
