/*
 * Describes a separator entry among the menu options for the data-contract serializer. Its type is
 * fixed, the CSS class is "separator" and the icon is empty.
 */
using System.Runtime.Serialization;

namespace ZenvaLix.Web
{
    [DataContract]
    public class SeparatorOptionItem : IOptionItem
    {
        [DataMember(Name="displayName")]
        public string DisplayName { get; set; }

        [DataMember(Name="optionType")]
        public OptionType OptionType { get { return OptionType.Seperator; } }

        /// <summary>
        /// Unlike the other fixed option classes, this one carries a CSS class rather than an icon.
        /// </summary>
        [DataMember(Name="cssClass")]
        public string CssClass { get { return "separator"; } }

        [DataMember(Name="icon")]
        public string Icon { get { return ""; } }

        [DataMember(Name="actionUrl")]
        public string ActionUrl { get; set; }
    }
}
