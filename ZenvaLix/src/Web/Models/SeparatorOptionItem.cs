/*
 * Option item for a separator. Only the display name and action URL can be set. The type is always
 * OptionType.Seperator, the CSS class is "separator" and the icon is empty.
 */
using System.Runtime.Serialization;

namespace ZenvaLix.Web.Models
{
    [DataContract]
    public class SeparatorOptionItem : IOptionItem
    {
        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }

        [DataMember(Name = "optionType")]
        public OptionType OptionType { get { return OptionType.Seperator; } }

        [DataMember(Name = "cssClass")]
        public string CssClass { get { return "separator"; } }

        [DataMember(Name = "icon")]
        public string Icon { get { return string.Empty; } }

        [DataMember(Name = "actionUrl")]
        public string ActionUrl { get; set; }
    }
}
