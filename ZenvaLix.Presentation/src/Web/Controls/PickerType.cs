/*
 * Enumerates picker kinds, from images and content to catalog levels and several product selection
 * modes. Values count up from zero in declaration order, so inserting or reordering members
 * changes their numbers.
 */
namespace ZenvaLix.Presentation.Web.Controls
{
    public enum PickerType
    {
        Image,
        Content,
        ProductCatalogGroup,
        ProductCatalog,
        ProductCategory,
        Product,
        ProductVariant,
        ProductAndVariants,
        SellableProduct,
        Category,
        Products,
        ProductPicker,
        ProductEntirely,
        FreeGiftProductPicker
    }
}
