/*
 * Creates a ProductRelationType with the given Name; other members keep the type's own defaults.
 */
namespace ZenvaLix.Entities
{
	public class ProductRelationTypeFactory
	{
		/// <summary>
		/// The name is passed through unchecked, so null or empty stays as given.
		/// </summary>
		public ProductRelationType NewWithDefaults(string name)
		{
		    return new ProductRelationType {Name = name};
		}
	}
}
