namespace ZenvaLix.Catalog.Models
{
  /// <summary>
  /// Arguments for loading all definitions of one definition type (by its name, e.g. "Campaign
  /// Item Definitions") with their fields in one culture.
  /// </summary>
  public class EntityDefinitionsAndDefinitionFieldsQueryArgs
  {
    public string DefinitionTypeName { get; set; }
    public string CultureCode { get; set; }
  }
}
