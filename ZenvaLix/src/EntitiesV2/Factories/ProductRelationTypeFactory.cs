/*
 * Creates a ProductRelationType that carries only the given name; every other property keeps its
 * default.
 */
namespace ZenvaLix.EntitiesV2.Factories
{ 
    public class ProductRelationTypeFactory
    {
        public ProductRelationType NewWithDefaults(string name)
        {
            return new ProductRelationType
            {
                Name = name,                
            };
        }
    }
}
