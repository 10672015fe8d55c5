/*
 * Describes a "create" menu option for the data-contract serializer. Its type, empty CSS class and
 * icon are fixed, while callers set only the display name and action URL.
 */
using System.Runtime.Serialization;

namespace ZenvaLix.Web
{
    [DataContract]
    public class CreateOptionItem : IOptionItem
    {
        /// <summary>
        /// DataMember names set the lowercase keys used when the object is serialized.
        /// </summary>
        [DataMember(Name="displayName")]
        public string DisplayName { get; set; }

        [DataMember(Name="optionType")]
        public OptionType OptionType { get { return OptionType.New; } }

        [DataMember(Name="cssClass")]
        public string CssClass { get { return ""; } }

        [DataMember(Name="icon")]
        public string Icon { get { return "create.png"; } }

        [DataMember(Name="actionUrl")]
        public string ActionUrl { get; set; }
    }
}
