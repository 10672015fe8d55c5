/*
 * Option item for a "sort" action. Only the display name and action URL can be set. The type is
 * always OptionType.Sort, the CSS class is empty and the icon is "sort.png".
 */
using System.Runtime.Serialization;

namespace ZenvaLix.Web.Models
{
    [DataContract]
    public class SortOptionItem : IOptionItem
    {
        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }

        [DataMember(Name = "optionType")]
        public OptionType OptionType { get { return OptionType.Sort; } }

        [DataMember(Name = "cssClass")]
        public string CssClass { get { return string.Empty; } }

        [DataMember(Name = "icon")]
        public string Icon { get { return "sort.png"; } }

        [DataMember(Name = "actionUrl")]
        public string ActionUrl { get; set; }
    }
}
