namespace ZenvaLix.EntitiesV2.Factories
{
    /// <summary>
    /// Overloads without a parent create root categories and the overloads with a parent create
    /// child categories; a definition whose root flag does not match makes the call throw.
    /// </summary>
    public interface ICategoryFactory
    {
        /// <summary>
        /// Creates a top-level catalog category, with the default definition.
        /// </summary>
        /// <param name="catalog"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        Category NewWithDefaults(ProductCatalog catalog, string name);
        /// <summary>
        /// Creates a top-level catalog category, with the given definition. Will throw exception, is rootcategory is false in defintiion.
        /// </summary>
        /// <param name="catalog"></param>
        /// <param name="definition"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        Category NewWithDefaults(ProductCatalog catalog, Definition definition, string name);
        /// <summary>
        /// Creates a category, with the default definition.
        /// </summary>
        /// <param name="productCatalog"></param>
        /// <param name="parentCategory"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        Category NewWithDefaults(ProductCatalog productCatalog, Category parentCategory, string name);
        /// <summary>
        /// Creates a category, with the given definition. Will throw if isRootCategory is true in definition.
        /// </summary>
        /// <param name="productCatalog"></param>
        /// <param name="parentCategory"></param>
        /// <param name="definition"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        Category NewWithDefaults(ProductCatalog productCatalog, Category parentCategory, Definition definition, string name);
    }
}
