/*
 * Declares a single Move operation that takes MoveCategoryArgs and returns the resulting Category.
 */
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Catalog
{
    public interface IMoveCategory
    {
        Category Move(MoveCategoryArgs args);
    }
}
