/*
 * Defines the menu options a tree node can carry, each serialized under the same five member
 * names. DefaultOptionItem lets the caller set every member. The other classes fix OptionType,
 * CssClass and Icon in get-only properties and leave only DisplayName and ActionUrl settable, so
 * each of those variants always reports the same type, style class and icon file.
 */
using System.Runtime.Serialization;

namespace ZenvaLix.Api.Web.DataTransferObjects
{
    /// <summary>
    /// Fully settable variant, for options whose type, style and icon come from the caller rather
    /// than being fixed by the class.
    /// </summary>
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

    [DataContract]
    public class CreateOptionItem : IOptionItem
    {
        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }

        /// <summary>
        /// Get-only, so every create option serializes OptionType.New whatever the caller or the
        /// request supplies.
        /// </summary>
        [DataMember(Name = "optionType")]
        public OptionType OptionType { get { return OptionType.New; } }

        /// <summary>
        /// Empty class name here; among these classes only the separator variant supplies a CSS
        /// class.
        /// </summary>
        [DataMember(Name = "cssClass")]
        public string CssClass { get { return ""; } }

        [DataMember(Name = "icon")]
        public string Icon { get { return "create.png"; } }

        [DataMember(Name = "actionUrl")]
        public string ActionUrl { get; set; }
    }

    [DataContract]
    public class DeleteOptionItem : IOptionItem
    {
        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }

        /// <summary>
        /// Fixed to OptionType.Delete with the delete.png icon; only the display text and the
        /// target URL vary.
        /// </summary>
        [DataMember(Name = "optionType")]
        public OptionType OptionType { get { return OptionType.Delete; } }

        [DataMember(Name = "cssClass")]
        public string CssClass { get { return ""; } }

        [DataMember(Name = "icon")]
        public string Icon { get { return "delete.png"; } }

        [DataMember(Name = "actionUrl")]
        public string ActionUrl { get; set; }
    }

    [DataContract]
    public class RefreshOptionItem : IOptionItem
    {
        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }

        /// <summary>
        /// Fixed to OptionType.Refresh with the refresh.png icon.
        /// </summary>
        [DataMember(Name = "optionType")]
        public OptionType OptionType { get { return OptionType.Refresh; } }

        [DataMember(Name = "cssClass")]
        public string CssClass { get { return ""; } }

        [DataMember(Name = "icon")]
        public string Icon { get { return "refresh.png"; } }

        [DataMember(Name = "actionUrl")]
        public string ActionUrl { get; set; }
    }

    /// <summary>
    /// Acts as a visual divider: the class name separator and an empty icon are fixed, and only
    /// DisplayName and ActionUrl can be set.
    /// </summary>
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
        public string Icon { get { return ""; } }

        [DataMember(Name = "actionUrl")]
        public string ActionUrl { get; set; }
    }

    [DataContract]
    public class SortOptionItem : IOptionItem
    {
        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }

        /// <summary>
        /// Fixed to OptionType.Sort with the sort.png icon.
        /// </summary>
        [DataMember(Name = "optionType")]
        public OptionType OptionType { get { return OptionType.Sort; } }

        [DataMember(Name = "cssClass")]
        public string CssClass { get { return ""; } }

        [DataMember(Name = "icon")]
        public string Icon { get { return "sort.png"; } }

        [DataMember(Name = "actionUrl")]
        public string ActionUrl { get; set; }
    }
}
