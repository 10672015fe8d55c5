/*
 * Input for listing product definitions and their fields in one culture.
 */
namespace ZenvaLix.Catalog.Models
{
  public class ProductDefinitionsAndDefinitionFieldsQueryArgs
  {
    public string CultureCode { get; set; }
  }
}
