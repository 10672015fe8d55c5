/*
 * Option item in which all five members can be set: display name, option type, CSS class, icon and
 * action URL. Each has its own camel-case data member name.
 */
using System.Runtime.Serialization;

namespace ZenvaLix.Web.Models
{
    [DataContract]
    public class DefaultOptionItem : IOptionItem
    {
        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }

        [DataMember(Name = "optionType")]
        public OptionType OptionType { get; set; }

        [DataMember(Name = "cssClass")]
        public string CssClass { get; set; }

        [DataMember(Name = "icon")]
        public string Icon { get; set; }

        [DataMember(Name = "actionUrl")]
        public string ActionUrl { get; set; }
    }
}
