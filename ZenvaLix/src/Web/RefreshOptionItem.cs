/*
 * Describes a "refresh" menu option for the data-contract serializer. Its type, empty CSS class
 * and icon are fixed, while callers set only the display name and action URL.
 */
using System.Runtime.Serialization;

namespace ZenvaLix.Web
{
    [DataContract]
    public class RefreshOptionItem : IOptionItem
    {
        [DataMember(Name="displayName")]
        public string DisplayName { get; set; }

        /// <summary>
        /// The getter returns a constant, so this value cannot be changed on an instance.
        /// </summary>
        [DataMember(Name="optionType")]
        public OptionType OptionType { get { return OptionType.Refresh; } }

        [DataMember(Name="cssClass")]
        public string CssClass { get { return ""; } }

        [DataMember(Name="icon")]
        public string Icon { get { return "refresh.png"; } }

        [DataMember(Name="actionUrl")]
        public string ActionUrl { get; set; }
    }
}
