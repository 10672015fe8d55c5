/*
 * Declares a category-creation contract that takes a CreateCategoryRequest and returns a
 * CreateCategoryResponse.
 */
using ZenvaLix.Catalog.Models;

namespace ZenvaLix.Catalog
{
    public interface ICreateCategory
    {
        CreateCategoryResponse CreateNewCategory(CreateCategoryRequest category);
    }
}
