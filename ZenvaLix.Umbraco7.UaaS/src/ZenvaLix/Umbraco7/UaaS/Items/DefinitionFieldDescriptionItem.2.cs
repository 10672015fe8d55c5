/*
 * Display name and description of a definition field in one culture, keyed by CultureCode.
 */
namespace ZenvaLix.Umbraco7.UaaS.Items
{
    public class DefinitionFieldDescriptionItem
    {
        public string CultureCode { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
    }
}
