/*
 * Describes a menu option for the data-contract serializer with every member settable, for options
 * that none of the fixed-kind option classes cover.
 */
using System.Runtime.Serialization;

namespace ZenvaLix.Web
{
    [DataContract]
    public class DefaultOptionItem : IOptionItem
    {
        [DataMember(Name="displayName")]
        public string DisplayName { get; set; }

        /// <summary>
        /// Callers pick the type here, whereas the other option classes return a constant.
        /// </summary>
        [DataMember(Name="optionType")]
        public OptionType OptionType { get; set; }

        [DataMember(Name="cssClass")]
        public string CssClass { get; set; }

        [DataMember(Name="icon")]
        public string Icon { get; set; }
        
        [DataMember(Name="actionUrl")]
        public string ActionUrl { get; set; }
    }
}
