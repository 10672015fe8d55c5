/*
 * Option item for a "create" action. Only the display name and action URL can be set. The type is
 * always OptionType.New, the CSS class is empty and the icon is "create.png".
 */
using System.Runtime.Serialization;
namespace ZenvaLix.Web.Models
{
    [DataContract]
    public class CreateOptionItem : IOptionItem
    {
        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }

        [DataMember(Name = "optionType")]
        public OptionType OptionType { get { return OptionType.New; } }

        [DataMember(Name = "cssClass")]
        public string CssClass { get { return string.Empty; } }

        [DataMember(Name = "icon")]
        public string Icon { get { return "create.png"; } }

        [DataMember(Name = "actionUrl")]
        public string ActionUrl { get; set; }
    }
}
