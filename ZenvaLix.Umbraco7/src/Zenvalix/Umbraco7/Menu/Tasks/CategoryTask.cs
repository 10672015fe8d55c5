/*
 * Deletes a category node by removing "Category_" from Alias, loading the category and running the
 * "DeleteCategory" pipeline on it.
 */
using System;

namespace ZenvaLix.Umbraco7.Menu.Tasks
{
    using EntitiesV2;
    using Infrastructure;
    using Convert = System.Convert;

    public class CategoryTask : Task
    {
        public override bool Delete()
        {
            int id = GetCategoryId();
            if (id == -1) { return false; }

            Category category = Category.Get(id);
            if (category == null) { return false; }

            ObjectFactory.Instance.Resolve<Pipelines.IPipeline<Category>>("DeleteCategory").Execute(category);
            return true;
        }

        int GetCategoryId()
        {
            int id;
            // An unparsable remainder becomes -1, which Delete treats as no id. For example,
            // "Category_abc" makes Delete return false.
            return int.TryParse(Alias.Replace("Category_", string.Empty), out id) ? id : -1;
        }
    }
}
