/*
 * Text for one enum value in one culture; the extractor matches on CultureCode.
 */
namespace ZenvaLix.Umbraco7.UaaS.Items
{
    public class DataTypeEnumDescriptionItem
    {
        public string Description { get; set; }
        public string DisplayName { get; set; }
        public string CultureCode { get; set; }
    }
}
