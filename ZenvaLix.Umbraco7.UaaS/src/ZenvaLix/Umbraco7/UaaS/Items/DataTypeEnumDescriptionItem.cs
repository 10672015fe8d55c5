/*
 * Per-culture display name and description for one enum value of a data type.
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
