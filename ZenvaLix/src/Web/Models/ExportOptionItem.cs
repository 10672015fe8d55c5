/*
 * Option item for an "export" action. Only the display name and action URL can be set. The type is
 * always OptionType.Export, the CSS class is empty and the icon is "table_save.png".
 */
using System.Runtime.Serialization;

namespace ZenvaLix.Web.Models
{
    [DataContract]
    public class ExportOptionItem : IOptionItem
    {
        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }

        [DataMember(Name = "optionType")]
        public OptionType OptionType { get { return OptionType.Export; } }

        [DataMember(Name = "cssClass")]
        public string CssClass { get { return string.Empty; } }

        [DataMember(Name = "icon")]
        public string Icon { get { return "table_save.png"; } }

        [DataMember(Name = "actionUrl")]
        public string ActionUrl { get; set; }
    }
}
